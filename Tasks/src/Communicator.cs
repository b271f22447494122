/*
 * Owns the TCP link to the game server. Connect opens it (localhost:54321 by default), sets up a
 * UTF-8 reader and the raw stream as writer, prints the log table header, then sends "JSON" and
 * "NAME <name>". SendCommand writes ASCII bytes, keeps the last six commands in Log and the six
 * before those in Prev, and sets Looping when both windows hold the same sequence. Reader and
 * Writer stay null until a connect succeeds, so ReadResponse and SendCommand need one first.
 */
namespace Tasks
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public class Communicator : Logger
    {
        /// <summary>
        /// Size of both the Log window and the Prev window.
        /// </summary>
        private const int LogSize = 6;

        // Info
        public TcpClient Client = new TcpClient();
        public List<string> Log = new List<string>();
        public bool Looping = false;
        public List<string> Prev = new List<string>();
        public StreamReader Reader = null;
        // I/O
        public Stream Writer = null;

        public void Close()
        {
            Console.WriteLine("Closing connection...");
            this.Client.Close();
        }

        public void Connect(string name, string host = "localhost", int port = 54321)
        {
            Console.Write("Connecting to server: ");
            try
            {
                this.Client.Connect(host, port);
                Thread.Sleep(100);

                if (this.Client.Connected)
                {
                    this.Writer = this.Client.GetStream();
                    this.Reader = new StreamReader(this.Client.GetStream(), Encoding.UTF8);

                    Console.WriteLine("Connected!");
                    this.Line();
                    this.TableRow("Type", "Message", "Value", "Time");
                    this.Line();

                    this.SendCommand("JSON", 100);
                    this.SendCommand("NAME " + name, 100);
                }
            }
            catch (Exception)
            {
                // Connection errors are only printed; callers find out through Client.Connected
                // being false.
                Console.WriteLine("Unable to connect to " + host + ":" + port);
            }
        }

        public string ReadResponse()
        {
            return this.Reader.ReadLine();
        }

        public void SendCommand(string command, int sleep = 100)
        {
            if (sleep < 0)
            {
                sleep = 0;
            }

            if (string.IsNullOrEmpty(command))
            {
                return;
            }

            // ASCII encoding: characters outside ASCII are sent as '?'.
            ASCIIEncoding asen = new ASCIIEncoding();
            byte[] commandArray = asen.GetBytes(command);
            // No line terminator is added, so any separator the server needs must already be part
            // of command.
            this.Writer.Write(commandArray, 0, commandArray.Length);

            this.Log.Add(command);

            // The oldest Log entry moves into Prev, so Log stays at six entries and Prev collects
            // the commands that scrolled off.
            if (this.Log.Count > LogSize)
            {
                this.Prev.Add(this.Log.First());
                this.Log.Remove(this.Log.First());
            }

            if (this.Prev.Count > LogSize)
            {
                this.Prev.Remove(this.Prev.First());
            }

            string concState = this.Log.Aggregate("", (current, entry) => current + entry);
            string concPrev = this.Prev.Aggregate("", (current, entry) => current + entry);

            // Example: after twelve commands alternating UP and DOWN, both windows join to
            // "UPDOWNUPDOWNUPDOWN" and Looping becomes true; the flag is recomputed on every send.
            if (this.Prev.Count == LogSize && concState == concPrev)
            {
                this.Looping = true;
            }
            else
            {
                this.Looping = false;
            }

            this.Log(LogType.INFO, "Sending command", command);

            // The pause after every send spaces out commands; negative values were already clamped
            // to 0.
            Thread.Sleep(sleep);
        }
    }

}

/*
 * Base class for a game client. The constructor builds its own Communicator, Processor and
 * Animator. Play connects under the bot's name, then loops reading one server line at a time: it
 * feeds each line to the Processor and, unless the game type is "dead", passes the Processor to
 * the subclass's DoPlay. The loop ends when the connection drops or a read returns null.
 */
namespace Tasks
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices; 

    public abstract class Bot : Logger
    {
        private readonly Communicator communicator;
        private readonly string name;
        private readonly Processor processor;
        private Animator animator;

        protected Bot(string name)
        {
            this.name = name;
            this.communicator = new Communicator();
            this.processor = new Processor();
            this.animator = new Animator();
        }

        public Communicator Communicator
        {
            get
            {
                return this.communicator;
            }
        }

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

        public void Maximize()
        {
            Process p = Process.GetCurrentProcess();
            // ShowWindow with command 3 maximizes the current process's main window.
            ShowWindow(p.MainWindowHandle, 3); //SW_MAXIMIZE = 3
        }

        public void Play()
        {
            this.communicator.Connect(this.name);

            // If Connect failed, Connected is false, so the loop never runs and Play returns
            // without reading.
            while (this.communicator.Client.Connected)
            {
                string response = this.communicator.ReadResponse();
                // A null line means the server closed the stream, so the client is closed and the
                // loop ends.
                if (response == null)
                {
                    this.communicator.Close();
                    break;
                }

                this.processor.UpdateGame(response);
                if (this.processor.Game.Type != "dead")
                {
                    this.DoPlay(this.processor);
                }
            }
        }

        /// <summary>
        /// Called once for each received line whose game type is not "dead", after UpdateGame has
        /// applied that line.
        /// </summary>
        protected abstract void DoPlay(Processor processor);
    }
}

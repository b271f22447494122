/*
 * Base class that prints aligned table rows to the console. A Stopwatch started at construction
 * measures the time since the previous row. Each TableRow prints that time, pauses 50 ms and
 * restarts the clock. Log colors the row by its LogType before printing it.
 */
namespace Tasks
{
    using System;
    using System.Diagnostics;
    using System.Threading;

    public abstract class Logger
    {
        private readonly Stopwatch clock;

        protected Logger()
        {
            this.clock = new Stopwatch();
            this.clock.Start();
        }

        public enum LogType
        {
            /// <summary>
            /// The enum values are console colors, so Log can cast a LogType straight to
            /// ConsoleColor.
            /// </summary>
            INFO = ConsoleColor.White,
            ERROR = ConsoleColor.Red
        }

        public void Line()
        {
            Console.WriteLine("{0}", "-------------------------------------------------------------------------------");
        }

        public void Log(LogType type, string msg, string val)
        {
            Console.ForegroundColor = (ConsoleColor)type;
            // Line breaks are turned into spaces so that one message stays on one table row.
            this.TableRow(type.ToString(), msg.Replace("\r", "").Replace("\n", " "), val, clock.ElapsedMilliseconds.ToString());
            Console.ResetColor();
        }

        public void TableRow(string type, string msg, string val, string ms)
        {
            // Only the message is cut, to 30 characters; a longer value or type widens the row.
            Console.WriteLine("| {0,-5} | {1,-30} | {2,-21} | {3,10} |", type, msg.Length > 30 ? msg.Substring(0, 30) : msg, val, ms + " ms");
            Thread.Sleep(50);
            // The clock restarts after the 50 ms sleep, so that pause is not counted in the next
            // row's time.
            clock.Reset();
            clock.Start();
        }
    }
}

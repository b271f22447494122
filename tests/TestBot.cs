namespace Tests
{
    using System;
    using System.IO;
    using System.Reflection;

    using Newtonsoft.Json;
    using Tasks;

    /// <summary>
    /// Trinity as a new program starts it, with a written-to MemoryStream, its choice callable on a
    /// given update, and the last game it played on kept; also what an action prints, and a status update.
    /// </summary>
    internal class TestBot : Trinity.Trinity
    {
        public Processor Processor;

        public TestBot()
        {
            typeof(Trinity.Trinity).GetField("cord", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            this.Communicator.Writer = new MemoryStream();
        }

        public static string Output(Action action)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }

            return output.ToString();
        }

        public static string Status(int x, int y, object[] players, object[] bombs, params string[] map)
        {
            return JsonConvert.SerializeObject(new { type = "status update", width = map[0].Length, heigth = map.Length, x, y, players, bombs, map });
        }

        public void Choose(Processor processor)
        {
            this.DoPlay(processor);
        }

        protected override void DoPlay(Processor processor)
        {
            base.DoPlay(processor);
            this.Processor = processor;
        }
    }
}

namespace Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using GameServer;
    using Xunit;

    public class BotTests
    {
        [Fact]
        public void PlayReturnsWhenNoServerListens()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                new Trinity.Trinity().Play();
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("Unable to connect to localhost:54321", output.ToString());
        }

        [Fact]
        public void PlaysARoundAndBombsTheRockAway()
        {
            var server = new Thread(() => new Server(new[] { "+++++++", "+1_#__+", "+_+_+_+", "+_____+", "+++++++" }).Run(300, 30));
            server.Start();
            Thread.Sleep(1000);
            var bot = new TestBot();

            Assert.True(Task.Run(bot.Play).Wait(TimeSpan.FromSeconds(60)), "Play did not return");

            server.Join();
            Assert.Equal("round end", bot.Processor.Game.Type);
            Assert.DoesNotContain(bot.Processor.Game.CurrentMap, tile => tile.Type == "#");
        }
    }
}

/*
 * Runs the bot twice: once with no server, where it should print that it cannot connect and
 * return, and once for a whole round against the local server, which should end with no rock left
 * on the map.
 */
namespace Tests
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using GameServer;
    using Xunit;

    public class BotTests
    {
        [Fact]
        public void PlayReturnsWhenNoServerListens()
        {
            var output = TestBot.Output(() => new Trinity.Trinity().Play());

            Assert.Contains("Unable to connect to localhost:54321", output);
        }

        [Fact]
        public async Task PlaysARoundAndBombsTheRockAway()
        {
            // The only rock is at 3,1, two tiles right of start tile 1. The round ends after at
            // most 30 ticks of 300 ms.
            var server = new Thread(() => new Server(new[] { "+++++++", "+1_#__+", "+_+_+_+", "+_____+", "+++++++" }).Run(300, 30));
            server.Start();
            Thread.Sleep(1000);
            var bot = new TestBot();
            var play = Task.Run(bot.Play);

            // WhenAny gives back the play task only if it ends within 60 s, so a hang fails the
            // test instead of blocking it.
            Assert.Same(play, await Task.WhenAny(play, Task.Delay(TimeSpan.FromSeconds(60))));

            server.Join();
            Assert.Equal("round end", bot.Processor.Game.Type);
            Assert.DoesNotContain(bot.Processor.Game.CurrentMap, tile => tile.Type == "#");
        }
    }
}

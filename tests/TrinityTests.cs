/*
 * Feeds Trinity hand-made status updates and reads the last command it logged. It should bomb a
 * near player and walk toward a far one, step out of a blast or speak when boxed in, and send
 * nothing until a rock comes in reach.
 */
namespace Tests
{
    using Tasks;
    using Xunit;

    public class TrinityTests
    {
        private static readonly string[] Field = { "+++++++", "+_____+", "+_____+", "+++++++" };

        private static string Choose(TestBot bot, Processor processor, string status)
        {
            processor.UpdateGame(status);
            bot.Choose(processor);
            // Null only while the log is empty; with a reused bot, the last entry may be from an
            // earlier update.
            return bot.Communicator.Log.Count == 0 ? null : bot.Communicator.Log[bot.Communicator.Log.Count - 1];
        }

        [Theory]
        [InlineData(3, 1, "BOMB")]
        [InlineData(5, 1, "RIGHT")]
        public void BombsANearPlayerAndWalksToAFartherOne(int x, int y, string command)
        {
            // The other player stands two tiles from the bot at 3,1, or four tiles away at 5,1.
            var status = TestBot.Status(1, 1, new object[] { new { id = 2, x, y } }, new object[0], Field);

            Assert.Equal(command, Choose(new TestBot(), new Processor(), status));
        }

        [Theory]
        [InlineData(5, "RIGHT")]
        [InlineData(3, "SAY That's a nice trick!")]
        public void StepsOutOfABlastOrSaysSoWhenBoxedIn(int playerX, string command)
        {
            // The bot is one tile from a bomb in a one-row corridor. A player at 5,1 leaves room
            // to move right, while a player at 3,1 blocks the only way out.
            var status = TestBot.Status(2, 1, new object[] { new { id = 2, x = playerX, y = 1 } }, new object[] { new { x = 1, y = 1, state = 5 } }, "+++++++", "+_____+", "+++++++");

            Assert.Equal(command, Choose(new TestBot(), new Processor(), status));
        }

        [Fact]
        public void WidensTheMiningRadiusUntilARockIsInReach()
        {
            var bot = new TestBot();
            var processor = new Processor();
            var status = TestBot.Status(1, 1, new object[0], new object[0], "+++++++", "+___#_+", "+++++++");

            // The only rock is at 4,1, three tiles from the bot. Three updates give no command
            // before the fourth sends RIGHT.
            for (var update = 0; update < 3; update++)
            {
                Assert.Null(Choose(bot, processor, status));
            }

            Assert.Equal("RIGHT", Choose(bot, processor, status));
        }
    }
}

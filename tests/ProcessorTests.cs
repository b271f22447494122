/*
 * Checks that Processor logs a line holding no game state and still applies the next update. Also
 * checks that its path finder routes around a wall, and that WalkTo turns the route's first step
 * into a command.
 */
namespace Tests
{
    using System.Linq;

    using Tasks;
    using Xunit;

    public class ProcessorTests
    {
        [Theory]
        [InlineData("not json")]
        [InlineData("null")]
        public void LogsAnErrorForALineThatIsNotJsonAndGoesOn(string line)
        {
            var processor = new Processor();
            var output = TestBot.Output(() => processor.UpdateGame(line));

            processor.UpdateGame(TestBot.Status(1, 1, new object[0], new object[0], "+++", "+_+", "+++"));

            Assert.Contains("ERROR", output);
            Assert.Equal("status update", processor.Game.Type);
        }

        [Fact]
        public void WalksAroundAWall()
        {
            var processor = new Processor();
            processor.UpdateGame(TestBot.Status(1, 2, new object[0], new object[0], "+++++", "+___+", "+_+_+", "+++++"));

            var route = processor.Pathfinder.FindPath(new[] { 1, 2 }, new[] { 3, 2 });

            // The wall at 2,2 blocks the straight way, so the route goes up, along the top row and
            // down. It lists both the start and the goal.
            Assert.Equal(new[] { "1,2", "1,1", "2,1", "3,1", "3,2" }, route.Select(tile => tile.X + "," + tile.Y));
            // The first step, from 1,2 to 1,1, lowers Y, and that is UP.
            Assert.Equal("UP", processor.WalkTo(new[] { 3, 2 }));
        }
    }
}

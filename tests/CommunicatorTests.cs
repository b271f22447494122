/*
 * Checks that Communicator raises Looping once twelve commands have alternated between two values,
 * and drops it when a different command follows.
 */
namespace Tests
{
    using System.IO;

    using Tasks;
    using Xunit;

    public class CommunicatorTests
    {
        [Fact]
        public void DetectsARepeatedRunOfCommands()
        {
            var communicator = new Communicator { Writer = new MemoryStream() };
            for (var command = 0; command < 12; command++)
            {
                Assert.False(communicator.Looping);
                communicator.SendCommand(command % 2 == 0 ? "LEFT" : "RIGHT", 0);
            }

            Assert.True(communicator.Looping);
            communicator.SendCommand("UP", 0);
            Assert.False(communicator.Looping);
        }
    }
}

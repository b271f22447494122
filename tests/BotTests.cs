namespace Tests
{
    using System;
    using System.IO;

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
    }
}

/*
 * Checks Animator's two text outputs: a text file echoed line by line behind a prefix, and a
 * picture turned into one character per pixel by its shade. A picture that cannot be read is
 * expected to come back as error text.
 */
namespace Tests
{
    using System.Drawing;
    using System.IO;

    using Tasks;
    using Xunit;

    public class AnimatorTests
    {
        [Fact]
        public void AsciiFromFileGivesEachLineWithThePrefix()
        {
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "ab", "cd" });

            // Every line gets the prefix and a "\n" ending, the last one included.
            Assert.Equal("  ab\n  cd\n", new Animator().AsciiFromFile(path, "  "));
        }

        [Fact]
        public void ImageToAsciiGivesOneRowOfShadesPerPixelRow()
        {
            var path = Path.GetTempFileName() + ".png";
            using (var picture = new Bitmap(4, 3))
            {
                for (var x = 0; x < 4; x++)
                {
                    picture.SetPixel(x, 0, Color.White);
                    picture.SetPixel(x, 1, Color.FromArgb(100, 100, 100));
                    picture.SetPixel(x, 2, Color.Black);
                }

                picture.Save(path);
            }

            // White maps to '@', gray 100 to '8' and black to '.'. Each row ends in "\n", and one
            // more "\n" follows the last row.
            Assert.Equal("@@@@\n8888\n....\n\n", new Animator().ImageToAscii(path));
        }

        [Fact]
        public void ImageToAsciiGivesTheErrorOfAnUnreadablePicture()
        {
            Assert.Contains("Exception", new Animator().ImageToAscii("missing.png"));
        }
    }
}

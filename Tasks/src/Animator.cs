/*
 * Turns pictures and text files into console text art. AsciiFromFile reads a text file and puts a
 * prefix before each line. ImageToAscii walks a bitmap row by row, averages each pixel's red,
 * green and blue into one gray level, and maps that level to a character through getGrayShade,
 * ending every row with a newline. The two public methods are independent and keep no state
 * between calls.
 */
using System;
using System.Linq;
using System.Text;

namespace Tasks
{
    using System.Drawing;
    using System.IO;

    public class Animator
    {
        public string AsciiFromFile(string path, string pre = "")
        {
            var lines = File.ReadAllLines(path);

            // Each line gets pre in front and a newline after it, so the lines "ab" and "cd" with
            // pre "> " give "> ab\n> cd\n"; an empty file gives "".
            return lines.Aggregate("", (current, line) => current + pre + line + "\n");
        }

        public string ImageToAscii(string path)
        {
            StringBuilder myStrBuilder = new StringBuilder();

            Bitmap img = null;
            try
            {
                img = new Bitmap(path);
                // The outer loop is the row (i is the Y coordinate) and the inner loop is the
                // column, so the text reads left to right, top to bottom.
                for(var i = 0; i<img.Height; i++)
                {
                    for (var x = 0; x < img.Width; x++)
                    {
                        var pixelColor = img.GetPixel(x, i);
                        // Integer average, so R=255, G=0, B=0 gives a level of 85 for all three
                        // channels.
                        pixelColor = Color.FromArgb((pixelColor.R + pixelColor.G + pixelColor.B) / 3, (pixelColor.R + pixelColor.G + pixelColor.B) / 3, (pixelColor.R + pixelColor.G + pixelColor.B) / 3); //Calculate the average of the RGB values (therefor grayscale)
                        var alphaColor = pixelColor.R;  //Change between R,G or B whichever you like because they are all the same.
                        myStrBuilder.Append(getGrayShade(alphaColor));    //Append the correct character to a string.
                        if (x == img.Width-1) myStrBuilder.Append("\n");
                    }
                }
                myStrBuilder.Append("\n");
                return myStrBuilder.ToString(); //Return the string
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file or an unreadable image, is returned as the
                // exception text instead of being thrown, so callers get a string either way.
                return e.ToString();
            }
            finally
            {
                if (img != null) img.Dispose();  //Remove the bitmap from memory.
            }
        }
        /// <summary>
        /// Brighter levels map to denser characters; the thresholds are tested from the highest
        /// down and the first match wins, so 130 gives '%' and 39 gives '.'.
        /// </summary>
        private static char getGrayShade(int alpha)
        {
            if (alpha >= 240)
                return '@';
            if (alpha >= 200)
                return '#';
            if (alpha >= 160)
                return '$';
            if (alpha >= 120)
                return '%';
            if (alpha >= 80)
                return '8';
            if (alpha >= 40)
                return '|';
            else
                return '.';
        }
    }
}

/*
 * Starts the bot, shows red start-up artwork read from two text files, then runs the bot until
 * Play returns and waits for a key before closing.
 */
using System;
using Tasks;

namespace Trinity
{
    class Program
    {
        static void Main(string[] args)
        {
            Trinity bot = new Trinity();
            bot.Maximize();
            Animator animator = new Animator();
            // Any failure while loading or printing the art is caught, so the bot still plays
            // after a short notice.
            try
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.Clear();
                Console.WriteLine(animator.AsciiFromFile("header.txt", "      "));
                Console.WriteLine(animator.AsciiFromFile("art.txt", "         "));
                Console.WriteLine("           \"Touch me and that hand will never touch anything again.\"");
                Console.ResetColor();
            }
            catch (Exception)
            {
                Console.WriteLine("Unable to load artwork.");
            }

            bot.Play();

            Console.WriteLine("We are done here. Press any key to exit.");
            Console.ReadKey();
        }
    }
}

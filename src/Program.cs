/*
 * Sets Common.Prac when any argument equals --prac, then runs Game1 until it exits.
 */
namespace SuperNFK
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            Common.Prac = System.Array.IndexOf(args, "--prac") >= 0;
            using (var game = new Game1())
                game.Run();
        }
    }
}

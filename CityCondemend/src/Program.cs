using Microsoft.Xna.Framework;

namespace CityCondemend
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the game; the stand-in game pad plays a pad from the keyboard.
        /// </summary>
        static void Main(string[] args)
        {
            using (var game = new Game1())
            {
                game.Components.Add(new VirtualGamePad(game));
                game.Run();
            }
        }
    }
}

/*
 * Declares six game run states with explicit values 0 to 5, so None is the default and each number
 * stays fixed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ValdaLor
{
    public enum StateOfGame
    {
        None = 0,
        Start = 1,
        Run = 2,
        End = 3,
        Scripting = 4,
        Paused = 5
    }
}

/*
 * Names five mouse buttons, Left, Right, Middle and the two extra buttons X1 and X2, valued 0 to
 * 4.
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
    /// <summary>
    /// Enumerated type to hold Mouse Buttons.
    /// </summary>
    public enum MouseButtons
    {        
        Left,
        Right,
        Middle,
        X1,
        X2
    }
}

/*
 * Lists the modes the game can run in, with None as a member of the same list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

using ValdaLor;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CityCondemend
{
    /// <summary>
    /// Control the game effects and modes
    /// </summary>
    enum GameMode
    {
        Deliverance,
        Mission,
        WeekEndFun,
        /// <summary>
        /// None is last, so it is not zero; an unset GameMode reads as Deliverance.
        /// </summary>
        None
    }
}

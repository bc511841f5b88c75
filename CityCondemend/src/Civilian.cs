/*
 * Defines Civilian as a subclass of Zombie that adds no fields or overrides, so a civilian has
 * exactly the state and behavior of its base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ValdaLor;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace CityCondemend
{
    class Civilian : Zombie
    {
        /// <summary>
        /// Empty body; the base parameterless constructor still runs first.
        /// </summary>
        public Civilian()
        {

        }
    }
}

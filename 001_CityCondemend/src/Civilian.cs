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
using XNAnimation.Controllers;
using XNAnimation;
using ParticleSystem;
using ParticleSettings;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Shadows;
using SynapseGaming.LightingSystem.Effects.Deferred;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using XNAnimation.Effects;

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

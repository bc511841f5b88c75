/*
 * Lists the directions a movement can take; None comes first, so an unset Move is zero and means
 * no movement.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using ValdaLor;
using Microsoft.Xna.Framework.GamerServices;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Animation;

namespace CityCondemend
{
    enum Move
    {
        None,
        Forward,
        Backward,
        Left,
        Right
    }    
}

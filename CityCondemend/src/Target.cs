/*
 * Lists the buildings and ground spots that can be aimed at; None is first, so an unset Target has
 * no target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using ValdaLor;
using SynapseGaming.LightingSystem.Core;

namespace CityCondemend
{
    enum Target
    {
        None,
        SmallBuilding1,
        LargeBuilding1,
        RoundBuilding1,
        RoundBuilding2,
        GroundTarget1,
        GroundTarget2
    }
}

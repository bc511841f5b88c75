/*
 * Names the stages a zombie goes through when attacking a building: outside it, at the entrance,
 * inside, going up, heading for its target, on the ground or on a ladder.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using ValdaLor;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Animation;


namespace CityCondemend
{
    //0=out, 1=in_entrance, 2=in, 3=goUp, 4=goToTarget, 5=onTheGround, 6=OnLadder
    enum ZombiePosition
    {
        /// <summary>
        /// OutSideBuilding is zero, so an unset ZombiePosition means the zombie is outside the
        /// building.
        /// </summary>
        OutSideBuilding,
        EntranceOfBuilding,
        InsideBuilding,
        GoingUp,
        GoToTarget,
        OnTheGround,
        OnLadder
    }
}

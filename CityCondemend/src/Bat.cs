/*
 * Holds one flying attacker's state and rebuilds its animated model's world matrix from the body's
 * rotation, scale and position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Rendering;
using ValdaLor;





namespace CityCondemend
{
    class Bat
    {
        public AnimationGO Body;
        public RoofTarget target;
        public Vector3 nextPosition;
        public bool isDead;
        public bool isAttacking = false;
        public bool isAttackingTarget = false;
        public float speed = 0.15f;

        public void UpDateWorld()
        {
            // In XNA the leftmost factor applies first: turn about Y, then X, then Z, scale, then
            // translate; rerun after moving or turning the body.
            Body.AnimationSceneObject.World = Matrix.CreateRotationY(Body.Rotation.Y) *
                          Matrix.CreateRotationX(Body.Rotation.X) *
                          Matrix.CreateRotationZ(Body.Rotation.Z) *
                          Matrix.CreateScale(Body.scale) *
                          Matrix.CreateTranslation(Body.position);
        }
    }
}

/*
 * Keeps a scene object placed by a game body: UpdateWorld rebuilds its world matrix from the
 * body's rotation, scale and position, so call it after the body moves.
 */
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework;
using ValdaLor;
namespace CityCondemend
{
    class SunburnObject
    {
        public GameObject body;
        public SceneObject sceneObject;
        public Matrix World;
        public bool inverseWorld;
        public virtual void UpdateWorld()
        {
            // Leftmost factor applies first: rotations (Z,X,Y here; Y,X,Z otherwise), then scale,
            // then translation.
            if (inverseWorld)
                sceneObject.World = Matrix.CreateRotationZ(body.EulerRotation.Z) * Matrix.CreateRotationX(body.EulerRotation.X) * Matrix.CreateRotationY(body.EulerRotation.Y) * Matrix.CreateScale(body.Scale) * Matrix.CreateTranslation(body.Position);
            else
                sceneObject.World = Matrix.CreateRotationY(body.EulerRotation.Y) *Matrix.CreateRotationX(body.EulerRotation.X) * Matrix.CreateRotationZ(body.EulerRotation.Z) * Matrix.CreateScale(body.Scale) * Matrix.CreateTranslation(body.Position);
        }
    }
}

/*
 * Declares an internal contract for 3D components: settable position, Euler angles, rotation
 * matrix and scale, plus a read-only bounding box.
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
    interface I3DComponent
    {
        Vector3 Position { get; set; }
        Vector3 EulerRotation { get; set; }
        Matrix Rotation { get; set; }
        Vector3 Scale { get; set; }
        BoundingBox BoundingBox { get; }

    }
}

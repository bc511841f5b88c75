/*
 * A box turned in space: a center, half sizes along its own axes (Extents) and an orientation.
 * It is a value type like BoundingBox, so one variable can be filled, changed and converted again.
 */
using System;
using Microsoft.Xna.Framework;

namespace ValdaLor
{
    public struct BoundingOrientedBox
    {
        public Vector3 Center;
        public Vector3 Extents;
        public Quaternion Orientation;

        public BoundingOrientedBox(Vector3 center, Vector3 extents, Quaternion orientation)
        {
            Center = center;
            Extents = extents;
            Orientation = orientation;
        }

        /// <summary>
        /// The same box as the axis-aligned one given, not turned.
        /// </summary>
        public static BoundingOrientedBox CreateFromBoundingBox(BoundingBox box)
        {
            return new BoundingOrientedBox((box.Min + box.Max) * 0.5f, (box.Max - box.Min) * 0.5f, Quaternion.Identity);
        }

        /// <summary>
        /// The orientation as a rotation matrix; a quaternion that is not of unit length is
        /// normalized first.
        /// </summary>
        Matrix RotationMatrix()
        {
            Quaternion q = Orientation;
            if (q.LengthSquared() == 0f)
            {
                q = Quaternion.Identity;
            }
            q.Normalize();
            return Matrix.CreateFromQuaternion(q);
        }

        /// <summary>
        /// The eight corners in BoundingBox.GetCorners order: the four at +Z (top-left, top-right,
        /// bottom-right, bottom-left seen from +Z), then the four at -Z in the same order, all in the
        /// box's own axes, then turned and moved to the center.
        /// </summary>
        public Vector3[] GetCorners()
        {
            Vector3[] corners = new BoundingBox(-Extents, Extents).GetCorners();
            Matrix world = RotationMatrix() * Matrix.CreateTranslation(Center);
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = Vector3.Transform(corners[i], world);
            }
            return corners;
        }

        /// <summary>
        /// A frustum whose six planes are the box's faces, so the frustum tests (Contains,
        /// Intersects) work on the turned box.
        /// </summary>
        public BoundingFrustum ConvertToFrustum()
        {
            // Maps the box onto the clip volume a frustum is made from: x and y in [-1, 1], z in
            // [0, 1]. A flat side is given a tiny thickness so its planes stay defined.
            float ex = Math.Max(Extents.X, 1e-6f);
            float ey = Math.Max(Extents.Y, 1e-6f);
            float ez = Math.Max(Extents.Z, 1e-6f);
            Matrix toBox = Matrix.CreateTranslation(-Center) * Matrix.Transpose(RotationMatrix());
            Matrix toClip = Matrix.CreateScale(1f / ex, 1f / ey, 0.5f / ez) * Matrix.CreateTranslation(0f, 0f, 0.5f);
            return new BoundingFrustum(toBox * toClip);
        }
    }
}

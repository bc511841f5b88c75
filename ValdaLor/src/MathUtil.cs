/*
 * Small vector helpers. An euler rotation vector holds pitch about X, yaw about Y and roll about
 * Z, turned into a matrix as Matrix.CreateFromYawPitchRoll(Y, X, Z) does: roll first, then pitch,
 * then yaw, so (1,0,0) turned by (0, yaw, roll) is raised by the roll and then swung by the yaw.
 */
using System;
using Microsoft.Xna.Framework;

namespace ValdaLor
{
    public static class MathUtil
    {
        /// <summary>
        /// Rotation matrix of an euler rotation vector (X pitch, Y yaw, Z roll).
        /// </summary>
        public static Matrix Vector3ToMatrix(Vector3 eulerRotation)
        {
            return Matrix.CreateFromYawPitchRoll(eulerRotation.Y, eulerRotation.X, eulerRotation.Z);
        }

        /// <summary>
        /// Euler rotation vector (X pitch, Y yaw, Z roll) of a rotation matrix; the inverse of
        /// Vector3ToMatrix for pitch within ±π/2.
        /// </summary>
        public static Vector3 MatrixToVector3(Matrix rotation)
        {
            float pitch = (float)Math.Asin(MathHelper.Clamp(-rotation.M32, -1f, 1f));
            float yaw;
            float roll;
            if (Math.Abs(rotation.M32) < 0.99999f)
            {
                yaw = (float)Math.Atan2(rotation.M31, rotation.M33);
                roll = (float)Math.Atan2(rotation.M12, rotation.M22);
            }
            else
            {
                // Looking straight up or down: yaw and roll turn about the same axis, so all of it
                // is given to the yaw.
                yaw = (float)Math.Atan2(-rotation.M13, rotation.M11);
                roll = 0f;
            }
            return new Vector3(pitch, yaw, roll);
        }

        /// <summary>
        /// Moves from one point toward another by a step (a distance), stopping on the target
        /// rather than passing it.
        /// </summary>
        public static Vector3 NewPositionInDirection(Vector3 from, Vector3 to, float step)
        {
            Vector3 direction = to - from;
            float distance = direction.Length();
            if (distance <= step || distance == 0f)
            {
                return to;
            }
            return from + direction * (step / distance);
        }

        /// <summary>
        /// The point at the given distance from a along the line from a through b.
        /// </summary>
        public static Vector3 NewPositionOnLine(Vector3 a, Vector3 b, float distance)
        {
            Vector3 direction = b - a;
            float length = direction.Length();
            if (length == 0f)
            {
                return a;
            }
            return a + direction * (distance / length);
        }
    }
}

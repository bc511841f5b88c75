// Stand-ins for two XNA 4.0 members MonoGame lacks: Thread.SetProcessorAffinity (Xbox only;
// plain, does nothing) and Ray.Intersects(BoundingFrustum) (working: the ray is clipped
// against the frustum's six planes).
using System;

namespace System.Threading
{
    public static class ThreadExtensions
    {
        /// <summary>
        /// Xbox hardware-thread affinity: nothing to do on a desktop.
        /// </summary>
        public static void SetProcessorAffinity(this Thread thread, int hardwareThread)
        {
        }
    }
}

namespace Microsoft.Xna.Framework
{
    public static class RayExtensions
    {
        /// <summary>
        /// Distance along the ray to where it enters the frustum (0 if it starts inside), or null if it misses.
        /// </summary>
        public static float? Intersects(this Ray ray, BoundingFrustum frustum)
        {
            // A frustum's plane normals point outwards: a point is inside when every
            // Dot(normal, point) + D is <= 0.
            Plane[] planes = { frustum.Near, frustum.Far, frustum.Left, frustum.Right, frustum.Top, frustum.Bottom };
            float enter = 0f;
            float exit = float.MaxValue;
            foreach (Plane plane in planes)
            {
                float distance = Vector3.Dot(plane.Normal, ray.Position) + plane.D;
                float speed = Vector3.Dot(plane.Normal, ray.Direction);
                if (Math.Abs(speed) < 1e-6f)
                {
                    if (distance > 0f)
                        return null;
                    continue;
                }
                float t = -distance / speed;
                if (speed < 0f)
                    enter = Math.Max(enter, t);
                else
                    exit = Math.Min(exit, t);
                if (enter > exit)
                    return null;
            }
            return enter;
        }
    }
}

/*
 * Stores one shot as a ray plus an active flag.
 */
using Microsoft.Xna.Framework;

namespace CityCondemend
{
    class Bullet
    {
        public Ray ray;
        public bool isActive;
    }
}

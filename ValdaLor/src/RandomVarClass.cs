using System;
using Microsoft.Xna.Framework;
using System.Globalization;
namespace ValdaLor
{
    /// <summary>
    /// Used to generate common random variables, such as vector ranges.
    /// </summary>
    public static class RandomVarClass
    {
        static Random random = new Random();

        /// <summary>
        /// Generates a non-negative random integer below Int32.MaxValue.
        /// </summary>
        /// <returns>A random integer.</returns>
        public static int GetRandomInt()
        {
            return random.Next();
        }

        /// <summary>
        /// Generates a random integer between a min and max.
        /// </summary>
        /// <param name="min">Minimum random value.</param>
        /// <param name="max">Exclusive maximum random value.</param>
        /// <returns>A random integer within the specified range</returns>
        public static int GetRandomInt(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// Generates a random float between 0.0f and 1.0f.
        /// </summary>
        public static float GetRandomFloat()
        {
            return (float)random.NextDouble();
        }

        /// <summary>
        /// Generates a random Vector2 based on input ranges and linearly interpolates
        /// </summary>
        /// <param name="min">The minimum range.</param>
        /// <param name="max">The maximum range.</param>
        public static Vector2 GetRandomVector2(Vector2 min, Vector2 max)
        {
            return new Vector2(MathHelper.Lerp(min.X, max.X, (float)random.NextDouble()),
                               MathHelper.Lerp(min.Y, max.Y, (float)random.NextDouble()));

        }

        /// <summary>
        /// Generates a random Vector3 based on input ranges and linearly interpolates.
        /// </summary>
        /// <param name="min">The minimum range.</param>
        /// <param name="max">The maximum range.</param>
        public static Vector3 GetRandomVector3(Vector3 min, Vector3 max)
        {
            return new Vector3(MathHelper.Lerp(min.X, max.X, (float)random.NextDouble()),
                               MathHelper.Lerp(min.Y, max.Y, (float)random.NextDouble()),
                               MathHelper.Lerp(min.Z, max.Z, (float)random.NextDouble()));
        }

        /// <summary>
        /// Generates a random color.
        /// </summary>
        /// <returns>A random color.</returns>
        public static Color GetRandomColor()
        {
            byte red = (byte)random.Next(0, 256);
            byte green = (byte)random.Next(0, 256);
            byte blue = (byte)random.Next(0, 256);

            return new Color(red, green, blue);
        }

        /// <summary>
        /// Creates a Unique name based on GUIDs.
        /// </summary>
        public static string GetUniqueName()
        {
            string name = string.Empty;
            while (name.Length < 16)
            {
                name += Guid.NewGuid().GetHashCode().ToString("x", CultureInfo.CurrentCulture);
            }
            return name;
        }
    }
}

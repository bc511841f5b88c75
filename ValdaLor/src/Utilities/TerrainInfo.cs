using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
namespace ValdaLor.Utilities
{
    /// <summary>
    /// These functions are used to get information about a Terrain such as the height around a given location and the height map
    /// </summary>
    static class TerrainInfo
    {
        // Arrays that hold the height values of the terrain
        private static float[,] heightData;
        // Integers that store the minimum and maximum X and Z values at which a terrain height is saved
        static int MinX, MinZ, MaxX, MaxZ;
        // Integers to save the width and height of the heightData
        static int width, height;

        /// <summary>
        /// This function stores the height map information of the current terrain it is called with
        /// </summary>
        /// <param name="terrain">Terrain object that being processed to obtain the height map information of the scene</param>
        internal static void SetUpHeights(Terrain terrain)
        { 
            // save the height data of the terrain into the heightData variable
            heightData = terrain.HeightData();
            // save the width and height of the height map into current variables
            width = terrain.HeightMap.Width;
            height = terrain.HeightMap.Height;
        }

        /// <summary>
        /// This function gives the height at a specific location by checking the height map
        /// Uses a clamp to ensure that the X and Z coordinates do not go out of range
        /// </summary>
        /// <param name="X">This is the X coordinate of the place where the height is required </param>
        /// <param name="Z">This is the Z coordinate of the place where the height is required</param>
        /// <returns>Height at the location X,Z</returns>
        internal static float GetHeight(float X, float Z)
        {
            if (heightData == null)
            {
                throw new NullReferenceException("There is no terrain defined");
            }

            // Set the minimum and maximum values for X and Z coordinates
            MinX = 0;
            MaxX = width - 1;
            MinZ = 0;
            MaxZ = height - 1;

            // Round the X and Z to get an integer for the position in the height map data
            X = (int)Math.Ceiling(X);
            Z = -(int)Math.Ceiling(Z);

            // Clamp the X and Z coordinates within the range
            X = MathHelper.Clamp(X, MinX, MaxX);
            Z = MathHelper.Clamp(Z, MinZ, MaxZ);

            // Return the height data from the terrain stored 
            return heightData[(int)X, (int)Z];

        }
        /// <summary>
        /// This function returns the height at xPos and zPos, as well as interpolating the height for the positions in between
        /// </summary>
        internal static float GetHeightAt(float xPos, float zPos)
        {
            // round the position readings down to whole grid positions
            int x = (int)Math.Floor(xPos);
            int z = (int)Math.Floor(zPos);

            // retrieve the fractional part from the x and z
            float lerpX = xPos - x;
            float lerpZ = zPos - z;

            // interpolate the height at the x, z
            float top_left = GetHeight(x, z);
            float bottom_left = GetHeight(x, z + 1);
            float top_right = GetHeight(x + 1, z);
            float bottom_right = GetHeight(x + 1, z + 1);
            // this is the height along the z axis
            float left = top_left * (1 - lerpZ) + bottom_left * lerpZ;
            float right = top_right * (1 - lerpZ) + bottom_right * lerpZ;
            // this is the height along the x axis
            return left * (1 - lerpX) + right * lerpX;
        }
    }
}

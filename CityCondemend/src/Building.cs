/*
 * Holds building data as static fields only: an empty base class with five subclasses, each
 * keeping one shared set of positions, radii, floor heights, collision volumes, window boxes, door
 * points, path points, a zombie counter and a RoofTarget. Nothing here computes anything, so other
 * code fills and reads these fields directly.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ValdaLor;


namespace CityCondemend
{
    /// <summary>
    /// Has no members, so the subclasses share only the type and none of their fields.
    /// </summary>
    class Building
    {
    }
    /// <summary>
    /// Every field is static, so there is one set of values per class, not per object, and creating
    /// instances adds no state.
    /// </summary>
    class RoundBuilding1 : Building
    {
        public static Vector3 gatePoint;
        public static Vector3 startPoint;
        public static Vector3 center;
        public static Vector3 roofDoorPos1;
        public static Vector3 roofDoorPos2;

        public static int minRadius;
        public static int maxRadius;
        public static float initialAngle;
        /// <summary>
        /// Has no initializer, so it is null until assigned, unlike the lists below, which start
        /// empty.
        /// </summary>
        public static List<float> lstFloorHights;
        /// <summary>
        /// BoundingFrustum is built from a matrix, so these volumes need not be axis-aligned the
        /// way a BoundingBox is.
        /// </summary>
        public static List<BoundingFrustum> lstBoundingBox = new List<BoundingFrustum>();
        public static List<BoundingFrustum> lstCheckForPlayerBoundingBox = new List<BoundingFrustum>();
        /// <summary>
        /// As a static int it starts at 0.
        /// </summary>
        public static int noOfZombiesPresent;
        public static RoofTarget targetObj;
    }

    class SmallBuilding1 : Building
    {
        public static BoundingFrustum wall;
        public static List<float> lstFloorHights;
        public static Vector3 point1;
        public static Vector3 point2;
        /// <summary>
        /// Nested list: each inner list is its own group of boxes, and the outer list starts empty.
        /// </summary>
        public static List<List<BoundingBox>> lstWindowPoints = new List<List<BoundingBox>>();
        public static List<Vector3> lstDoors = new List<Vector3>();
        public static List<Vector3> lstPointsClockWies = new List<Vector3>();
        public static List<Vector3> lstPointsAntiClockWies = new List<Vector3>();
        public static int noOfZombiesPresent;
        public static RoofTarget targetObj;
    }
    class LargeBuilding1 : Building
    {
        public static BoundingFrustum wall1;
        public static BoundingFrustum wall2;
        public static List<float> lstFloorHights;
        public static Vector3 point1;
        public static Vector3 point2;
        public static Vector3 point3;
        public static List<List<BoundingBox>> lstWindowPoints = new List<List<BoundingBox>>();
        public static List<BoundingFrustum> lstRoofWalls = new List<BoundingFrustum>();
        public static List<SunburnObject> lstLadders = new List<SunburnObject>();
        public static List<Vector3> lstDoors = new List<Vector3>();
        public static List<Vector3> lstPointsClockWies = new List<Vector3>();
        public static List<Vector3> lstPointsAntiClockWies = new List<Vector3>();
        public static int noOfZombiesPresent;
        public static RoofTarget targetObj;
    }

    class RoundBuilding2 : Building
    {
        public static Vector3 center;
        public static Vector3 roofDoorPos1;

        public static int minRadius;
        public static int maxRadius;
        public static float initialAngle;
        public static List<float> lstFloorHights;
        public static List<BoundingFrustum> lstBoundingBox = new List<BoundingFrustum>();
        public static List<BoundingFrustum> lstCheckForPlayerBoundingBox = new List<BoundingFrustum>();
        public static int noOfZombiesPresent;
        public static RoofTarget targetObj;
    }

    /// <summary>
    /// Keeps only a center and a list of frustums, with no floor heights, counter or RoofTarget.
    /// </summary>
    class PlayerBuilding : Building
    {
        public static Vector3 center;
        public static List<BoundingFrustum> lstBoundingBox = new List<BoundingFrustum>();
    }
}

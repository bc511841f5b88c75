/*
 * Static helpers for array reshaping, heading angles, box transforms, collision tests, frustum
 * culling, terrain line-of-sight probing and world-to-screen projection. CheckCollisionTest reads
 * each object's bounding volume into shared static fields according to its Type, then runs one
 * intersection test per source and target type pair; TestCollision turns that result into a bool.
 * CheckCollisionTestWithVectors runs the same pair table for a bare position, using locals instead
 * of the shared fields. The frustum checks and Convert3DTo2D fetch the Camera from Engine.Services
 * on each call. CheckLineOfSight samples TerrainInfo heights, and GetSafeLineOfSightPosition calls
 * it repeatedly while moving a camera along X.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using ValdaLor.Utilities;

namespace ValdaLor
{
    /// <summary>
    /// Every member is static, and the private fields below hold scratch values that persist
    /// between calls and are shared by every caller of the methods that use them.
    /// </summary>
    public static class ValdaLorUtilities
    {
        /// <summary>
        /// Helper method to reshape 1D Array into 2D
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="vertices"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static T[,] Reshape1Dto2D<T>(T[] vertices, int width, int height)
        {
            // The first index is the column (0 to width - 1) and the second is the row, so the
            // result is indexed [x, y].
            T[,] retVal = new T[width, height];
            int count = 0;
            // Rows are filled in order and columns vary fastest, so vertices[j * width + i] lands
            // at [i, j]; with width 3 and height 2, vertices[4] goes to [1, 1]. The input needs at
            // least width * height items: fewer throws IndexOutOfRangeException, and any extra
            // items are ignored.
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                    retVal[i, j] = vertices[count++];
            }
            return retVal;
        }


        /// <summary>
        /// Set by the frustum checks from Engine.Services on each call, so it holds whichever
        /// Camera was fetched last.
        /// </summary>
        private static Camera camera;                                   // camera object
        /// <summary>
        /// Rebuilt from the camera's view and projection matrices on every box or point check;
        /// CheckBeforeDrawAnyBoundingSphere uses its own local instead.
        /// </summary>
        private static BoundingFrustum cameraBoudingFrustum;            // camera BoundingFrustum


        #region rotation and angles

        /// <summary>
        /// Shared result buffer for AngleTo. Only X and Y are ever written, so Z keeps its initial
        /// zero and no roll is returned.
        /// </summary>
        private static Vector3 angle = new Vector3();                   // helper angle

        /// <summary>
        /// Figure out angle toards location (without any roll)
        /// </summary>
        /// <param name="from"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        public static Vector3 AngleTo(Vector3 from, Vector3 location)
        {
            // Normalizing turns the components into direction cosines between -1 and 1, the range
            // Asin accepts. When from equals location the difference has no direction.
            Vector3 diff = Vector3.Normalize(location - from);

            // Pitch is the elevation angle, whose sine is the unit vector's Y, so a target
            // straight above gives π/2 and one straight below gives -π/2.
            angle.X = (float)Math.Asin(diff.Y);
            // Yaw is measured so that looking along -Z gives 0: from the origin, a target at (0,
            // 0, -10) gives Atan2(0, 1) = 0, and one at (10, 0, 0) gives Atan2(-1, 0) = -π/2.
            angle.Y = (float)Math.Atan2(-diff.X, -diff.Z);
            
            // Vector3 is a struct, so the caller gets a copy; the next call still overwrites the
            // shared field.
            return angle;
        }
        #endregion

        #region transform BoundingBox

        /// <summary>
        /// Method to calculate Transformed BoundingBox
        /// </summary>
        /// <param name="origBox"></param>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public static BoundingBox TransformBoundingBox(BoundingBox origBox, Matrix matrix)
        {
            // GetCorners gives the eight corners of the axis-aligned box.
            Vector3[] corners = origBox.GetCorners();
            
            // Each corner is moved by the full matrix, so rotation, scale and translation all
            // apply.
            for (int i = 0; i < corners.Length; i++)
                corners[i] = Vector3.Transform(corners[i], matrix);

            // The new box is axis-aligned around the moved corners, so after a rotation it
            // encloses the turned box and can be larger than it: a unit cube turned 45° about Y
            // becomes about 1.41 wide in X and Z.
            return BoundingBox.CreateFromPoints(corners);
        }

        #endregion

        #region BoundingBox and BoundigSphere collision

        /// <summary>
        /// Scratch volumes for CheckCollisionTest. Each call assigns only those that match the two
        /// objects' types, and the rest keep whatever an earlier call left in them.
        /// </summary>
        private static BoundingBox sourceBox = new BoundingBox();       // helper source BoundingBox
        /// <summary>
        /// Starts as 30 default boxes, but CheckCollisionTest replaces it with the array that
        /// GetStaticComplexBoundingBoxes returns, so its length then follows that array.
        /// </summary>
        private static BoundingBox[] sourceBoxes = new BoundingBox[30]; // helper source BoundingBox[]
        private static BoundingBox targetBox = new BoundingBox();       // helper target BoundingBox
        private static BoundingBox[] targetBoxes = new BoundingBox[30]; // helper target BoundingBox[]
        private static BoundingSphere sourceSphere = new BoundingSphere();                // helper source sphere
        private static BoundingSphere targetSphere = new BoundingSphere();                // helper target sphere
        private static BoundingBox boundingBox = new BoundingBox();                       // helper BoundingBox
        private static BoundingBox staticSimpleBoundingBox = new BoundingBox();           // helper static simple BoundingBox
        private static BoundingBox[] staticComplexBoundingBoxes = new BoundingBox[30];    // helper static complex BoundingBox[]
        private static BoundingSphere sphere = new BoundingSphere();                      // helper sphere
        private static BoundingSphere boundingSphere = new BoundingSphere();              // helper BoundingSphere

        /// <summary>
        /// Method to check two objects if they are colliding and gives collision type
        /// </summary>
        /// <param name="sourceObject"></param>
        /// <param name="targetObject"></param>
        /// <returns></returns>
        public static CollisionType CheckCollisionTest(GameObject sourceObject, GameObject targetObject)
        {
            //check if target and source are visible (in game), they must both be visible for a collision to occur
            if (sourceObject.Visible == true && targetObject.Visible == true && sourceObject.Alive == true && targetObject.Alive == true)
            {
                #region Figuring out types of source and target

                // Each object's volume is fetched by its Type: static boxes through their getter
                // methods, moving objects through their BoundingSphere or BoundingBox properties.
                switch (sourceObject.Type)
                {
                    case BoundingBoxTypes.StaticSimpleBox:
                        sourceBox = sourceObject.GetStaticSimpleBoundingBox();   
                        break;
                    case BoundingBoxTypes.StaticComplexBox:
                        sourceBoxes = sourceObject.GetStaticComplexBoundingBoxes();
                        break;
                    case BoundingBoxTypes.MovingSphere:
                        sourceSphere = sourceObject.BoundingSphere;
                        break;
                    case BoundingBoxTypes.MovingBox:
                        sourceBox = sourceObject.BoundingBox;
                        break;
                    default:
                        // Types not listed get an empty box at the origin. No collision block
                        // below matches such a source, so the method ends with None for it.
                        sourceBox = new BoundingBox(Vector3.Zero, Vector3.Zero);
                        sourceBoxes = null;
                        break;
                }

                // The target is read the same way, into the target fields.
                switch (targetObject.Type)
                {
                    case BoundingBoxTypes.StaticSimpleBox:
                        targetBox = targetObject.GetStaticSimpleBoundingBox();          
                        break;
                    case BoundingBoxTypes.StaticComplexBox:
                        targetBoxes = targetObject.GetStaticComplexBoundingBoxes();
                        break;
                    case BoundingBoxTypes.MovingSphere:
                        targetSphere = targetObject.BoundingSphere;
                        break;
                    case BoundingBoxTypes.MovingBox:
                        targetBox = targetObject.BoundingBox;
                        break;
                    default:
                        targetBox = new BoundingBox(Vector3.Zero, Vector3.Zero);
                        targetBoxes = null;
                        break;
                }
 
                #endregion

                // Holds the length of whichever box array the current branch walks.
                int max;

                #region checks for collision
                
                // Each source type has its own block. Because Type holds a single value, only one
                // block runs, and it returns Target at the first intersection it finds.
                if (sourceObject.Type == BoundingBoxTypes.StaticSimpleBox)
                {
                    if (targetObject.Type == BoundingBoxTypes.StaticSimpleBox)
                    {
                        if (sourceBox.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.StaticComplexBox)
                    {
                        // A complex target collides if any one of its boxes overlaps the source
                        // box, and the loop stops at the first hit.
                        max = targetBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (targetBoxes[i].Intersects(sourceBox))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.MovingBox)
                    {
                        if (sourceBox.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else
                    {
                        // Reached for a MovingSphere target and also for any target type not named
                        // above.
                        if (sourceBox.Intersects(targetSphere))
                        {
                            return CollisionType.Target;
                        }
                    }

                }

                // A sphere source is tested with the sphere-box and sphere-sphere overloads of
                // Intersects.
                if (sourceObject.Type == BoundingBoxTypes.MovingSphere)
                {
                    if (targetObject.Type == BoundingBoxTypes.StaticSimpleBox)
                    {
                        if (sourceSphere.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.StaticComplexBox)
                    {
                        max = targetBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (targetBoxes[i].Intersects(sourceSphere))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.MovingBox)
                    {
                        if (sourceSphere.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else
                    {
                        if (sourceSphere.Intersects(targetSphere))
                        {
                            return CollisionType.Target;
                        }
                    }
                }

                // A moving box source is handled exactly like a static simple box source; only the
                // origin of the box differs.
                if (sourceObject.Type == BoundingBoxTypes.MovingBox)
                {
                    if (targetObject.Type == BoundingBoxTypes.StaticSimpleBox)
                    {
                        if (sourceBox.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.StaticComplexBox)
                    {
                        max = targetBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (targetBoxes[i].Intersects(sourceBox))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.MovingBox)
                    {
                        if (sourceBox.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else
                    {
                        if (sourceBox.Intersects(targetSphere))
                        {
                            return CollisionType.Target;
                        }
                    }
                }

                // A complex source against a complex target checks every pair of boxes, so 4
                // source boxes and 6 target boxes run up to 24 tests before falling through to
                // None.
                if (sourceObject.Type == BoundingBoxTypes.StaticComplexBox)
                {
                    if (targetObject.Type == BoundingBoxTypes.StaticComplexBox)
                    {
                        // max is re-read inside the outer loop, but the target array does not
                        // change during the call, so each pass sees the same length.
                        int max1 = sourceBoxes.Length;
                        for (int i = 0; i < max1; i++)
                        {
                            max = targetBoxes.Length;
                            for (int j = 0; j < max; j++)
                                if (sourceBoxes[i].Intersects(targetBoxes[j]))
                                {
                                    return CollisionType.Target;
                                }
                        }

                    }
                    else if (targetObject.Type == BoundingBoxTypes.StaticSimpleBox)
                    {
                        max = sourceBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (sourceBoxes[i].Intersects(targetBox))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.MovingBox)
                    {
                        max = sourceBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (sourceBoxes[i].Intersects(targetBox))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else
                    {
                        // This else also covers target types not named above, testing each source
                        // box against targetSphere.
                        max = sourceBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (sourceBoxes[i].Intersects(targetSphere))
                            {
                                return CollisionType.Target;
                            }
                    }
                } 

                #endregion
            }

            // Reached when either object is hidden or not alive, when the source type has no
            // block, or when no intersection was found.
            return CollisionType.None;
        }



        /// <summary>
        /// Extension to List which works like Array.Exists
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="match"></param>
        /// <returns></returns>
        public static bool Exists<T>(this List<T> list, Func<T, bool> match)
        {
            // Stops at the first item for which match returns true, and an empty list gives false.
            // With a lambda argument, C# picks List<T>'s own Exists(Predicate<T>), so this runs
            // only when a Func<T, bool> value is passed.
            for (int i = 0; i < list.Count; i++)
            {
                if (match(list[i])) return true;
            }

            return false;
        }

        /// <summary>
        /// Extension to List which works like Array.Find
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="match"></param>
        /// <returns></returns>
        public static T Find<T>(this List<T> list, Func<T, bool> match) where T : class
        {
            // Returns the first match in list order, or null when nothing matches. A matching null
            // item also comes back as null, so the two cases look the same. As with Exists, a
            // lambda argument binds to List<T>'s own Find.
            for (int i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                {
                    return list[i];
                }
            }

            return null;
        }
        /// <summary>
        /// Gives the index of the first float that matches. When nothing matches it returns 9999
        /// rather than -1, so callers must compare against 9999. A lambda argument binds to
        /// List&lt;T&gt;'s own FindIndex, which returns -1 instead.
        /// </summary>
        public static int FindIndex(this List<float> list, Func<float, bool> match)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                {
                    return i;
                }
            }
            return 9999;
        }

        /// <summary>
        /// Helper method for performing intersection test between two bounding boxes
        /// </summary>
        /// <param name="sourceBox"></param>
        /// <param name="targetBox"></param>
        /// <returns></returns>
        public static bool TestCollisionBoundingBoxes(BoundingBox sourceBox, BoundingBox targetBox)
        {
            // Gives the same result as calling Intersects directly on the two boxes.
            if (sourceBox.Intersects(targetBox))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Test collision between two objects
        /// </summary>
        /// <param name="sourceObject"></param>
        /// <param name="targetObject"></param>
        /// <returns></returns>
        public static bool TestCollision(GameObject sourceObject, GameObject targetObject)
        {
            // Any result other than None counts as a collision, so the visibility and alive checks
            // in CheckCollisionTest apply here as well.
            if (CheckCollisionTest(sourceObject, targetObject) == CollisionType.None) return false;
            return true;
        }

        #endregion

        #region Check before draw

        /// <summary>
        /// Bounding box frustum test to see whether object is in front of camera for free roaming camera
        /// </summary>
        /// <param name="localBoundingBox"></param>
        /// <returns></returns>
        public static bool CheckBeforeDrawAnyBoundingBox(BoundingBox localBoundingBox)
        {
            // The camera is fetched and the frustum rebuilt on every call, so the test always uses
            // the current view and projection matrices.
            camera = Engine.Services.GetService<Camera>();
            cameraBoudingFrustum = new BoundingFrustum(camera.ViewMatrix * camera.ProjectionMatrix);
            // Intersects counts as well as Contains, so a box that is only partly on screen still
            // passes; only Disjoint gives false.
            if (cameraBoudingFrustum.Contains(localBoundingBox) != ContainmentType.Disjoint)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Point frustum test to see whether object is in front of camera for target attached camera
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool CheckBeforeDrawAnyBoundingBox(Vector3 point)
        {
            // Only the one point is tested, so the result says nothing about any extent around it.
            camera = Engine.Services.GetService<Camera>();
            cameraBoudingFrustum = new BoundingFrustum(camera.ViewMatrix * camera.ProjectionMatrix);
            if (cameraBoudingFrustum.Contains(point) != ContainmentType.Disjoint)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Bounding sphere frustum test to see whether object is in front of camera
        /// </summary>
        /// <param name="localBoundingSphere"></param>
        /// <returns></returns>
        public static bool CheckBeforeDrawAnyBoundingSphere(BoundingSphere localBoundingSphere)
        {
            camera = Engine.Services.GetService<Camera>();
            // This method keeps its frustum in a local rather than in the shared field.
            BoundingFrustum cameraBoudingFrustum = new BoundingFrustum(camera.ViewMatrix * camera.ProjectionMatrix);
            // As with the box test, a sphere crossing a frustum plane still counts as visible.
            if (cameraBoudingFrustum.Contains(localBoundingSphere) != ContainmentType.Disjoint)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check whether object is visible - can be seen from targeted camera
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        /// <returns></returns>
        public static bool CheckLineOfSight(Vector3 pos1, Vector3 pos2)
        {
            // The line is sampled once per hundredth of its length, so a long line gets wider
            // spacing between samples than a short one.
            float GO_Range = Vector3.Distance(pos1, pos2);
            // Blocking is judged against the terrain heights under the two ends, not against
            // pos1.Y or pos2.Y.
            float pos1Height = TerrainInfo.GetHeightAt(pos1.X, pos1.Z);
            float pos2Height = TerrainInfo.GetHeightAt(pos2.X, pos2.Z);

            //check each 100th point along the line
            for (float i = 0f; i < GO_Range; i += GO_Range / 100)
            {
                Vector3 iPos = MathUtil.NewPositionOnLine(pos1, pos2, i);
                // Any sample higher than the ground under either end blocks the view. With end
                // heights of 10 and 20, a sample at 15 exceeds 10 and returns false, so the
                // terrain between must stay at or below the lower end.
                if (TerrainInfo.GetHeightAt(iPos.X, iPos.Z) > pos1Height
                    || TerrainInfo.GetHeightAt(iPos.X, iPos.Z) > pos2Height)
                    return false;
            }

            // No sample rose above either end's terrain height.
            return true;
        }

        /// <summary>
        /// Method to quick fix the targeted camera position is in front of the object so the camera is "dislocated" 
        /// a little bit from the line and can see the targeted object

        /// </summary>
        /// <param name="cameraPos"></param>
        /// <param name="cameraLookAt"></param>
        /// <returns></returns>
        public static Vector3 GetSafeLineOfSightPosition(Vector3 cameraPos, Vector3 cameraLookAt)
        {
            // Only X of this copy changes below; Y and Z keep the camera's values.
            Vector3 safeLOSPos = cameraPos;

            float Range = 50f;  // position is 50 tiles away so the targeted object is not too close to the target and to
            // have a good view above the targeted object

            for (float i = 0f; i <= Range; ++i)
            {
                safeLOSPos.X = cameraPos.X + i;     //move the position up to 50 tiles away in X axis, keeping the default Z position

                // Each try runs a full terrain probe of about 100 samples, so a search that finds
                // nothing costs 51 probes.
                if (CheckLineOfSight(safeLOSPos, cameraLookAt)) //checks line of sight
                {
                    // The first position that can see cameraLookAt is returned, which is the one
                    // nearest the camera along +X.
                    return safeLOSPos;
                }
            }
            // cannot find safe position, return default position
            return cameraPos;
        }

        #endregion

        #region Object vs Object collision

        /// <summary>
        /// Method preforms collision for each GameObject
        /// </summary>
        /// <param name="g1"></param>
        /// <param name="g2"></param>
        /// <returns></returns>
        public static bool CollidesWith(GameObject g1, GameObject g2)
        {
            //return all meshes of g
            int n1 = g1.Model.Meshes.Count;
            // Every mesh of g1 is paired with every mesh of g2, so models with 3 and 4 meshes run
            // at most 12 sphere tests.
            int n2 = g2.Model.Meshes.Count;

            //itterate trought all the meshes in both objects
            for (int i = 0; i < n1; i++)
            {
                for (int j = 0; j < n2; j++)
                {
                    //return the i meshes bounding sphere in g1 and transform it
                    BoundingSphere spherei = g1.Model.Meshes[i].BoundingSphere;
                    // The world matrix rotates about X, then Y, then Z, then scales, then
                    // translates, because XNA multiplies row vectors left to right. The mesh
                    // sphere is in model space until this transform is applied.
                    spherei = spherei.Transform
                        (Matrix.CreateRotationX(g1.EulerRotation.X) * Matrix.CreateRotationY(g1.EulerRotation.Y) * Matrix.CreateRotationZ(g1.EulerRotation.Z)
                        * Matrix.CreateScale(g1.Scale) * Matrix.CreateTranslation(g1.Position));

                    //return the j meshes bounding sphere in g2 and transform it
                    BoundingSphere spherej = g2.Model.Meshes[j].BoundingSphere;
                    // g2's sphere gets the same kind of matrix, built from g2's own rotation,
                    // scale and position.
                    spherej = spherej.Transform
                        (Matrix.CreateRotationX(g2.EulerRotation.X) * Matrix.CreateRotationY(g2.EulerRotation.Y) * Matrix.CreateRotationZ(g2.EulerRotation.Z)
                        * Matrix.CreateScale(g2.Scale) * Matrix.CreateTranslation(g2.Position));

                    // Only spheres are compared, so meshes whose spheres overlap count as
                    // colliding even when their geometry does not touch.
                    if (spherei.Intersects(spherej)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Method preforms collision for targetObject's mesh and whole sourceObject
        /// </summary>
        /// <param name="g1"></param>
        /// <param name="g2"></param>
        /// <param name="meshNo"></param>
        /// <returns></returns>
        public static bool CollidesWithMesh(GameObject g1, GameObject g2, int meshNo)
        {
            //return all meshes of g
            int n1 = g1.Model.Meshes.Count;
            int n2 = g2.Model.Meshes.Count;
            // meshNo must be a valid index into g2's meshes; otherwise the indexer throws before
            // any test runs.
            ModelMesh meshj = g2.Model.Meshes[meshNo];

            //itterate trought all the meshes in both objects
            for (int i = 0; i < n1; i++)
            {
                //return the i meshes bounding sphere in g1 and transform it
                BoundingSphere spherei = g1.Model.Meshes[i].BoundingSphere;
                // g1's mesh spheres are transformed exactly as in CollidesWith.
                spherei = spherei.Transform
                    (Matrix.CreateRotationX(g1.EulerRotation.X) * Matrix.CreateRotationY(g1.EulerRotation.Y) * Matrix.CreateRotationZ(g1.EulerRotation.Z)
                    * Matrix.CreateScale(g1.Scale) * Matrix.CreateTranslation(g1.Position));

                //return the j meshes bounding sphere in g2 and transform it
                BoundingSphere spherej = meshj.BoundingSphere;
                // The one chosen g2 mesh is transformed with g2's world matrix once for each g1
                // mesh.
                spherej = spherej.Transform
                    (Matrix.CreateRotationX(g2.EulerRotation.X) * Matrix.CreateRotationY(g2.EulerRotation.Y) * Matrix.CreateRotationZ(g2.EulerRotation.Z)
                    * Matrix.CreateScale(g2.Scale) * Matrix.CreateTranslation(g2.Position));

                // True as soon as any g1 mesh sphere meets the chosen g2 sphere; false when g1 has
                // no meshes.
                if (spherei.Intersects(spherej)) return true;


            }

            return false;
        }

        #endregion

        #region calculations

        /// <summary>
        /// Method to convert 3-D Vector to 2-D Vector
        /// </summary>
        /// <param name="vector3D"></param>
        /// <returns></returns>
        public static Vector2 Convert3DTo2D(Vector3 vector3D)
        {
            // Stays (0, 0) when the point is not in front of the camera.
            Vector2 vector2D = new Vector2();

            // The combined view-projection matrix takes the point into clip space, where W holds
            // the perspective divisor. The camera is fetched from Engine.Services twice here.
            Vector4 res = Vector4.Transform(vector3D, Engine.Services.GetService<Camera>().ViewMatrix * Engine.Services.GetService<Camera>().ProjectionMatrix);

            //check if is in front of camera
            if (res.Z > 0)
            {
                //if is exactly 0 set to near zero
                if (res.W == 0)
                    res.W = 0.000001f;
                    
                // Dividing by W gives normalized device coordinates, in which X and Y run from -1
                // to 1 across the visible area.
                Vector3 rescaled = new Vector3(res.X / res.W, res.Y / res.W, res.Z / res.W);

                // Maps -1..1 onto 0..Width: on an 800-wide viewport, an X of 0.5 gives 0.5 * 400 +
                // 400 = 600. The viewport's own X offset is not added.
                vector2D.X = rescaled.X * (Engine.GraphicsDevice.Viewport.Width / 2f) + Engine.GraphicsDevice.Viewport.Width / 2f;
                // Y is negated because device Y points up while screen Y points down: on a
                // 600-high viewport, a Y of 0.5 gives -150 + 300 = 150.
                vector2D.Y = -rescaled.Y * (Engine.GraphicsDevice.Viewport.Height / 2f) + Engine.GraphicsDevice.Viewport.Height / 2f;
            }

            return vector2D;

        }

        #endregion

        #region Check collisions with static meteocap and tree positions

        /// <summary>
        /// Method to check collisions with "static objects" such as tree and meteocap
        /// </summary>
        /// <param name="sourcePosition"></param>
        /// <param name="sourceType"></param>
        /// <param name="targetObject"></param>
        /// <returns></returns>
        public static CollisionType CheckCollisionTestWithVectors(Vector3 sourcePosition, BoundingBoxTypes sourceType, GameObject targetObject)
        {
            #region tries

            // These locals hide the static fields of the same names, so this method starts from
            // fresh values on each call and leaves the shared fields untouched.
            BoundingBox sourceBox = new BoundingBox();       // helper source BoundingBox
            BoundingBox[] sourceBoxes = new BoundingBox[30]; // helper source BoundingBox[]
            BoundingBox targetBox = new BoundingBox();       // helper target BoundingBox
            BoundingBox[] targetBoxes = new BoundingBox[30]; // helper target BoundingBox[]
            BoundingSphere sourceSphere = new BoundingSphere();                // helper source sphere
            BoundingSphere targetSphere = new BoundingSphere();

            #endregion
            // Only the target's visibility and alive state are checked, because the source is just
            // a position.
            if (targetObject.Visible == true && targetObject.Alive == true)
            {
                #region Figuring out types of source and target

                switch (sourceType)
                {
                    case BoundingBoxTypes.StaticSimpleBox:
                        // A cube 4 units wide, spanning sourcePosition - 2 to sourcePosition + 2
                        // on each axis, represents the static object.
                        sourceBox = new BoundingBox(sourcePosition - new Vector3(2f, 2f, 2f), sourcePosition + new Vector3(2f, 2f, 2f));
                        break;
                    default:
                        // Every other source type gets an empty box at the origin.
                        sourceBox = new BoundingBox(Vector3.Zero, Vector3.Zero);
                        sourceBoxes = null;
                        break;
                }

                // The target is read exactly as in CheckCollisionTest.
                switch (targetObject.Type)
                {
                    case BoundingBoxTypes.StaticSimpleBox:
                        targetBox = targetObject.GetStaticSimpleBoundingBox();
                        break;
                    case BoundingBoxTypes.StaticComplexBox:
                        targetBoxes = targetObject.GetStaticComplexBoundingBoxes();
                        break;
                    case BoundingBoxTypes.MovingSphere:
                        targetSphere = targetObject.BoundingSphere;
                        break;
                    case BoundingBoxTypes.MovingBox:
                        targetBox = targetObject.BoundingBox;
                        break;
                    default:
                        targetBox = new BoundingBox(Vector3.Zero, Vector3.Zero);
                        targetBoxes = null;
                        break;
                }

                #endregion

                int max;

                #region checks for collision

                // Only a StaticSimpleBox source gets a box built from sourcePosition; the pair
                // table below mirrors the one in CheckCollisionTest.
                if (sourceType == BoundingBoxTypes.StaticSimpleBox)
                {
                    if (targetObject.Type == BoundingBoxTypes.StaticSimpleBox)
                    {
                        if (sourceBox.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.StaticComplexBox)
                    {
                        max = targetBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (targetBoxes[i].Intersects(sourceBox))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.MovingBox)
                    {
                        if (sourceBox.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else
                    {
                        // For a MovingSphere target, or for a type not named above, the source box
                        // is tested against targetSphere. That sphere keeps its default zero
                        // radius at the origin unless the target is a MovingSphere.
                        if (sourceBox.Intersects(targetSphere))
                        {
                            return CollisionType.Target;
                        }
                    }

                }

                // For a MovingSphere source, sourceSphere keeps its default value, a zero-radius
                // sphere at the origin, because no case above sets it.
                if (sourceType == BoundingBoxTypes.MovingSphere)
                {
                    if (targetObject.Type == BoundingBoxTypes.StaticSimpleBox)
                    {
                        if (sourceSphere.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.StaticComplexBox)
                    {
                        max = targetBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (targetBoxes[i].Intersects(sourceSphere))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.MovingBox)
                    {
                        if (sourceSphere.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else
                    {
                        if (sourceSphere.Intersects(targetSphere))
                        {
                            return CollisionType.Target;
                        }
                    }
                }

                // A MovingBox source is tested using the empty origin box set in the default case
                // above.
                if (sourceType == BoundingBoxTypes.MovingBox)
                {
                    if (targetObject.Type == BoundingBoxTypes.StaticSimpleBox)
                    {
                        if (sourceBox.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.StaticComplexBox)
                    {
                        max = targetBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (targetBoxes[i].Intersects(sourceBox))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.MovingBox)
                    {
                        if (sourceBox.Intersects(targetBox))
                        {
                            return CollisionType.Target;
                        }
                    }
                    else
                    {
                        if (sourceBox.Intersects(targetSphere))
                        {
                            return CollisionType.Target;
                        }
                    }
                }

                if (sourceType == BoundingBoxTypes.StaticComplexBox)
                {
                    if (targetObject.Type == BoundingBoxTypes.StaticComplexBox)
                    {
                        int max1 = sourceBoxes.Length;
                        for (int i = 0; i < max1; i++)
                        {
                            max = targetBoxes.Length;
                            for (int j = 0; j < max; j++)
                                if (sourceBoxes[i].Intersects(targetBoxes[j]))
                                {
                                    return CollisionType.Target;
                                }
                        }

                    }
                    else if (targetObject.Type == BoundingBoxTypes.StaticSimpleBox)
                    {
                        max = sourceBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (sourceBoxes[i].Intersects(targetBox))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else if (targetObject.Type == BoundingBoxTypes.MovingBox)
                    {
                        max = sourceBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (sourceBoxes[i].Intersects(targetBox))
                            {
                                return CollisionType.Target;
                            }
                    }
                    else
                    {
                        max = sourceBoxes.Length;
                        for (int i = 0; i < max; i++)
                            if (sourceBoxes[i].Intersects(targetSphere))
                            {
                                return CollisionType.Target;
                            }
                    }
                }

                #endregion
            }


            // Reached when the target is hidden or not alive, or when no test found an overlap.
            return CollisionType.None;
        }

        #endregion
    }
}

/*
 * Turns a left mouse click into a 3D selection. GetSelectedObject is meant to be polled once per
 * frame, because it compares the current left-button state with the one stored on the previous
 * call. When the button goes from pressed to released, PickObject casts a ray from the cursor
 * using the camera service's view and projection matrices. It returns the nearest GameObject among
 * the level screen's components whose bounding box the ray hits. That result is kept in a field
 * and returned on every later call until the next click.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;


namespace ValdaLor
{
    public class Picking
    {
        #region Private Variables Declaration Section
        GraphicsDevice device;

        /// <summary>
        /// Last selection, returned by every GetSelectedObject call until the next click replaces
        /// it; becomes null when a click hits no GameObject.
        /// </summary>
        object pickedObject;

        /// <summary>
        /// Hit distance from Ray.Intersects; null means the ray missed that box.
        /// </summary>
        float? dist;

        //All Screens
        GameScreen lScreen;

        //Mouse
        ButtonState previousState;
        /// <summary>
        /// Paired with previousState to detect a release: pressed on the previous call, released on
        /// this one.
        /// </summary>
        ButtonState currentState;
        bool mouseVisible;
        Game localGame;

        //Ray
        Ray myRay = new Ray();

        //GameObject
        GameObject gameObject;

        //Mouse 3D Position
        Vector3 mousePosition = new Vector3();
        #endregion
        #region Set and Get Properties

        public object PickedObject
        {
            set { pickedObject = value; }
        }

        public bool MouseVisible
        {
            get { return mouseVisible; }
            // Keeps the game's cursor visibility in step with the stored flag.
            set { mouseVisible = value; localGame.IsMouseVisible = value; }
        }

        public Vector3 MousePosition
        {
            get
            {
                // Only X and Y (window pixels) are written, so Z keeps its initial 0.
                mousePosition.X = Mouse.GetState().X;
                mousePosition.Y = Mouse.GetState().Y;
                return mousePosition;
            }
        }

        #endregion


        public Picking(Game game, GameScreen levelScreen)
        {
            device = Engine.GraphicsDevice;
            lScreen = levelScreen;
            // The cursor is shown from construction on.
            localGame = game; localGame.IsMouseVisible = true;
        }

        /// <summary>
        /// Calculate the MousePosition On Every State of selecting a 3D GameObject
        /// </summary>
        /// <param name="currentMouseState"></param>
        /// <returns></returns>
        private Ray GetRay(MouseState currentMouseState, ButtonState bstate)
        {
            Ray ray = new Ray();

            // Any state other than Pressed returns a default Ray, with zero position and
            // direction.
            if (bstate == ButtonState.Pressed)
            {
                Vector3 nearPoint = new Vector3(currentMouseState.X,
                    currentMouseState.Y,
                    device.Viewport.MinDepth);

                Vector3 farPoint = new Vector3(currentMouseState.X,
                    currentMouseState.Y,
                    device.Viewport.MaxDepth);

                // Unprojecting the cursor at MinDepth and MaxDepth, with an identity world matrix,
                // gives two world-space points on the same line of sight.
                Vector3 nearPointStart = device.Viewport.Unproject(nearPoint,
                                  Engine.Services.GetService<Camera>().ProjectionMatrix,
                                  Engine.Services.GetService<Camera>().ViewMatrix,
                                  Matrix.Identity);

                Vector3 farPointEnd = device.Viewport.Unproject(farPoint,
                                  Engine.Services.GetService<Camera>().ProjectionMatrix,
                                  Engine.Services.GetService<Camera>().ViewMatrix,
                                  Matrix.Identity);

                Vector3 direction = farPointEnd - nearPointStart;
                // Normalized so that Intersects distances are in world units and comparable across
                // objects.
                direction.Normalize();

                ray = new Ray(nearPointStart, direction);
            }

            return ray;
        }

        /// <summary>
        /// Get the Picked Object
        /// </summary>
        /// <returns></returns>
        public object GetSelectedObject()
        {
            currentState = Mouse.GetState().LeftButton;

            if (currentState == ButtonState.Released && previousState == ButtonState.Pressed)
            {
                // previousState is Pressed here, so GetRay builds a real ray rather than the
                // default one.
                pickedObject = PickObject(Mouse.GetState(), previousState);
                gameObject = pickedObject as GameObject;
                if (gameObject != null)
                {
                    pickedObject = gameObject;
                }
                else
                {
                    pickedObject = null;
                }
            }
            previousState = currentState;
            return pickedObject;
        }

        public object PickObject(MouseState mState, ButtonState state)
        {
            myRay = GetRay(mState, state);

            if (lScreen != null)
            {
                int numGameComps = lScreen.components.Count;
                GameObject nearestObj = null;
                // Starting at float.MaxValue lets the first hit win; strict < keeps the earlier
                // component when two distances tie.
                float nearestDist = float.MaxValue;
                for (int i = 0; i < numGameComps; i++)
                {
                    gameObject = lScreen.components[i] as GameObject;
                    if (gameObject != null)
                    {
                        BoundingBox boundingBox = gameObject.BoundingBox;
                        myRay.Intersects(ref boundingBox, out dist);

                        //If Object selected and nearer than those before it
                        if (dist.HasValue && dist.Value < nearestDist)
                        {                            
                                nearestObj = gameObject;
                                nearestDist = dist.Value;
                        }
                    }
                }
                return nearestObj;
            }
            // Without a level screen there is nothing to test.
            return null;
        }
    }
}

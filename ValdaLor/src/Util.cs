#region File Description
//-----------------------------------------------------------------------------
// Util.cs
//
// Provides a variety of utility/helper methods and extensions to the Xna.Framework.Math class. Also
// used for wrapping quaternion values into a workable YawPitchRoll format
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ValdaLor
{
    public static class Util
    {
        public const float PIOVER4 = MathHelper.PiOver4;
        public const float TWOPI = MathHelper.TwoPi;

        /// <summary>
        /// T is checked at run time; the public static fields of an enum type are exactly its named
        /// members, so each one is read with GetValue(null) and cast to T.
        /// </summary>
        public static List<T> GetEnumValues<T>()
        {

            Type enumType = typeof(T);
            List<T> enumValues = new List<T>();
            if (enumType.IsEnum)
            {
                System.Reflection.FieldInfo[] fields = enumType.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                for (int i = 0; i < fields.Length; i++)
                    enumValues.Add((T)fields[i].GetValue(null));
            }
            else throw new ArgumentException("The argument must of type Enum or of a type derived from Enum", "T");

            return enumValues;
        }

        /// <summary>
        /// Brings an angle into the range from -π to π by adding or taking away whole turns. For
        /// example, 7 goes to 7 - 2π ≈ 0.717, and exactly π or -π is returned unchanged.
        /// </summary>
        public static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        /// <summary>
        /// X is the pitch, asin of the direction's Y; Y is the yaw, atan2(-x, -z); Z is always 0.
        /// For example, a target straight along -Z gives yaw 0, and one along +X gives yaw -π/2.
        /// </summary>
        public static Vector3 AngleTo(Vector3 from, Vector3 location)
        {
            Vector3 angle = new Vector3();
            Vector3 direction = Vector3.Normalize(location - from);
            angle.X = (float)Math.Asin(direction.Y);
            angle.Y = (float)Math.Atan2(-direction.X, -direction.Z);
            return angle;
        }
        /// <summary>
        /// One timer shared by CheckTimeCounter, CheckTimeCounterValue and all their callers;
        /// setting TimeFlagStart to false makes the next call start a new count.
        /// </summary>
        static bool timeFlagStart;

        public static bool TimeFlagStart
        {
            get { return timeFlagStart; }
            set { timeFlagStart = value; }
        }
        static float startTime;
        static float endTime;

        /// <summary>
        /// The first call after a reset records the start time from Engine.GameTime; later calls
        /// compare against it. For example, a start at 10.0 s with a check at 12.5 s and 2 s
        /// required returns true.
        /// </summary>
        public static bool CheckTimeCounter(float timeRequired)
        {
            if (!timeFlagStart)
            {
                startTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;
                endTime = startTime;
                timeFlagStart = true;
            }

            endTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;

            if (endTime - startTime >= timeRequired)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the time still left, in seconds, which turns negative once the time has passed.
        /// For example, 3 s required with 2.5 s elapsed gives 0.5, and with 4 s elapsed gives -1.
        /// </summary>
        public static float CheckTimeCounterValue(float timeRequired)
        {
            if (!timeFlagStart)
            {
                startTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;
                endTime = startTime;
                timeFlagStart = true;
            }

            endTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;
            return timeRequired - (endTime - startTime);
        }

        /// <summary>
        /// Each call creates a new 1x1 texture, with mipmaps, filled with the given colour; the
        /// caller owns it. Stretched over a destination rectangle in SpriteBatch.Draw, it fills
        /// that rectangle with the colour.
        /// </summary>
        public static Texture2D DrawRectangle(Color color)
        {
            //creates a 1X1 rect of the given color
            Texture2D rectangleTexture;
            rectangleTexture = new Texture2D(Engine.GraphicsDevice, 1, 1, true, SurfaceFormat.Color);
            Color[] data = new Color[1 * 1];
            for (int i = 0; i < data.Length; ++i) data[i] = new Color(color.R, color.G, color.B, color.A);

            rectangleTexture.SetData(data);

            return rectangleTexture;
        }
    }
}

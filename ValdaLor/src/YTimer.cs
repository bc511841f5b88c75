/*
 * Measures elapsed game seconds against a required duration using static start and end times, so
 * every YTimer instance shares one running timer. The first call made while the flag is clear
 * records the start time. CheckTimeCounter reports whether the duration has passed and clears the
 * flag when it has, while CheckTimeCounterValue reports the seconds left.
 */
using System.Linq;

using Microsoft.Xna.Framework;

namespace ValdaLor
{
    public class YTimer
    {
        public bool TimeFlagStart
        {
            get { return timeFlagStart; }
            set { timeFlagStart = value; }
        }
        
        /// <summary>
        /// Static, so the instance property TimeFlagStart reads and writes the value shared by all
        /// instances. Setting it to false restarts timing on the next check.
        /// </summary>
        static bool timeFlagStart;
        static float startTime;
        static float endTime;

        public YTimer()
        {

        }

        /// <summary>
        /// This method is used to measure and return a TRUE or FALSE condition based on an elapsed time period that has been
        /// passed to the metho in the "timerRequired" float value argument. As it uses YTimer's internal static time fields
        /// this method can be called from anywhere in the program in the same condition. e.g. If CheckTimeCounter is called twice the
        /// timer will start twice, if calle 3, 4, 5, etc times the timer will keep restarting every time before the "timeRequired" elapses.
        /// </summary>
        /// <param name="timeRequired"></param> 
        /// <returns>Returns a boolean value when certain time is reached.</returns>
        public bool CheckTimeCounter(float timeRequired)
        {
            // Example: with timeRequired 2 and the start at 10.0 s, the call returns false at 11.5
            // s and true at 12.0 s, and the next call starts a new period.
            if (!timeFlagStart)
            {
                startTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;
                endTime = startTime;
                timeFlagStart = true;
            }

            endTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;

            if ((endTime - startTime) >= timeRequired)
            {
                timeFlagStart = false;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// This method returns a remaining time value left on the timer before reaching zero. 
        /// The metho CheckTimeCounter uses the same static time fields and returns a TRUE or FALSE depending upon
        /// passing a threshold time parrameter to the method.
        /// </summary>
        /// <param name="timeRequired"></param>
        /// <returns>Returns a positive number to indicate the time remained after deducting time passed!</returns>
        public float CheckTimeCounterValue(float timeRequired)
        {
            // Never clears the flag, so once the duration has passed the result goes negative; for
            // example, 5 required and 7 elapsed gives -2.
            if (!timeFlagStart)
            {
                startTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;
                endTime = startTime;
                timeFlagStart = true;
            }

            endTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;

            return timeRequired - (endTime - startTime);
        }

    }
}

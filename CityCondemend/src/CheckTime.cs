/*
 * Measures elapsed game time from Engine.GameTime.TotalGameTime in two ways: GetElapsedTime
 * returns a TimeSpan that leaves out paused intervals, and CheckTimeCounter returns true once a
 * number of seconds has passed and then restarts. Both methods latch their start on the first call
 * and share timeFlagStart.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using ValdaLor;
namespace CityCondemend
{
    public class CheckTime
    {
        public bool timeFlagStart;
        /// <summary>
        /// The caller sets this to begin a pause; the next GetElapsedTime call clears it and sets
        /// pauseStarted.
        /// </summary>
        public bool pauseFlagStart;
        /// <summary>
        /// The caller sets this to end a pause; GetElapsedTime clears it after taking the final
        /// pause length.
        /// </summary>
        public bool pauseFlagEnd;
        public bool pauseStarted;
        private float startTime, endTime;
        private TimeSpan startTimeSpan, endTimeSpan, pauseTimeSpan, startPauseTimeSpan, endPauseTimeSpan, TotalPauseTimeSpan;
        public float elapsedTime;

        public CheckTime()
        {
            timeFlagStart = false;
            startTime = endTime = 0;
        }

        //Reset method
        public void Reset()
        {
            timeFlagStart = false;
            elapsedTime = endTime = startTime = 0;
            pauseTimeSpan = TotalPauseTimeSpan = endPauseTimeSpan = startPauseTimeSpan = TimeSpan.Zero;
            pauseFlagEnd = pauseFlagStart = pauseStarted = false;
        }

        public TimeSpan GetElapsedTime()
        {
            if (!timeFlagStart)
            {
                startTimeSpan = Engine.GameTime.TotalGameTime;
                endTimeSpan = startTimeSpan;
                timeFlagStart = true;
            }
           
            if (pauseFlagStart)
            {
                // The last pause length stays in pauseTimeSpan after the pause ends, so it is
                // moved into the total here before a new pause overwrites it.
                TotalPauseTimeSpan += pauseTimeSpan;
                startPauseTimeSpan = Engine.GameTime.TotalGameTime;
                endPauseTimeSpan = startPauseTimeSpan;
                pauseFlagStart = false;
                pauseStarted = true;
            }
            
            endPauseTimeSpan = Engine.GameTime.TotalGameTime;
            if (pauseStarted)
            {
                pauseTimeSpan = endPauseTimeSpan - startPauseTimeSpan;
            }

            

            if (pauseFlagEnd)
            {
                startPauseTimeSpan = TimeSpan.Zero;
                endPauseTimeSpan = TimeSpan.Zero;
                pauseStarted = false;
                pauseFlagEnd = false;
            }
            endTimeSpan = Engine.GameTime.TotalGameTime;

            // For example, with a start at 0s and a pause from 10s to 13s, a call at 20s returns
            // 20 - 0 - 0 - 3 = 17s.
            return endTimeSpan - startTimeSpan - TotalPauseTimeSpan - pauseTimeSpan;
        }

        public bool CheckTimeCounter(float timeRequired)
        {
            if (!timeFlagStart)
            {
                startTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;
                endTime = startTime;
                timeFlagStart = true;
            }
            endTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;
            elapsedTime = endTime - startTime;

            // For example, with timeRequired 2 and a start at 5.0s, a call at 7.1s returns true
            // and clears the latch, so the next call starts a new count.
            if ( endTime - startTime >= timeRequired)
            {
                timeFlagStart = false;
                elapsedTime = 0;
                return true;
            }

            return false;
        }
    }
}

/*
 * Counts frames on every update and converts the count to frames per second once more than one
 * interval of game time has built up, then raises Updated. Time past the interval carries into the
 * next window instead of being dropped.
 */
using System;
using Microsoft.Xna.Framework;

namespace ValdaLor 
{
    /// <summary>
    /// DXUTMisc.cppのCDXUTFPSCounter::OnFrameMoveから移植
    /// </summary>
    public partial class FpsCounter : Component
    {
        private float updateInterval = 1.0f; //秒
        private float timeSinceLastUpdate = 0.0f;
        private float framecount = 0.0f;
        private float fps = 0.0f;
        public float FPS
        {
            get { return fps; }
        }

        private GameTime gameTime;
        private float elapsed; //経過時間

        public event EventHandler<EventArgs> Updated;        

        public FpsCounter()
        {
        }

        public FpsCounter(GameScreen parent)
            : base(parent)
        {
        }        

        public override void Update()
        {
            gameTime = Engine.GameTime;
            elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            this.framecount++;
            this.timeSinceLastUpdate += elapsed;
            if (this.timeSinceLastUpdate > this.updateInterval)
            {
                // For example, 61 frames over 1.02 s give 61 / 1.02 ≈ 59.8 fps. The extra 0.02 s
                // stays in timeSinceLastUpdate and starts the next window.
                this.fps = this.framecount / this.timeSinceLastUpdate;
                this.framecount = 0;
                this.timeSinceLastUpdate -= this.updateInterval;

                if (Updated != null)
                {
                    Updated(this, new EventArgs());
                }
            }
        }
    }
}

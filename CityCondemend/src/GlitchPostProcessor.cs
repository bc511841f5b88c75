/*
 * Copies the processor's render target to the back buffer at the end of every frame, optionally
 * through a loaded "Glitch" effect. EndFrameRendering advances a tick shared across frames, calls
 * Render, and then lets the base class present the frame. LoadContent must run before IsActive is
 * set to true, because the active branch of Render uses the loaded effect.
 */
using System;
using System.Collections.Generic;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ValdaLor;

namespace CityCondemend
{
    public class GlitchPostProcessor : BaseRenderTargetPostProcessor
    {
        List<SurfaceFormat> supportedSourceFormats;
        SpriteBatch spriteRenderer;
        Rectangle _fullScreenRectangle;
        #region Game Time Variables

        Effect _glitchEffect;
        /// <summary>
        /// Advanced by 3 per frame and never reset, so after 100 frames the shader receives 300.
        /// </summary>
        float _tick;
        Random _rnd;
        /// <summary>
        /// Off by default, so frames pass through unchanged until a caller switches it on after
        /// LoadContent.
        /// </summary>
        public bool IsActive = false;
        #endregion
        /// <summary>
        /// Construct a GlitchPostProcessor with a reference to a GraphicsDeviceManager provided by the application.
        /// </summary>
        /// <param name="deviceManager"></param>
        public GlitchPostProcessor(GraphicsDeviceManager deviceManager)
            : base(deviceManager)
        {
            _rnd = new Random();
        }

        /// <summary>
        /// Apply any "interesting" new preferences. This method is called whenever a processor is applied to a Lighting Manager and provides a specific set of preferences that Lighting Manager is using for its current rendering configuration.
        /// </summary>
        /// <param name="preferences">Preferences being used by Lighting Manager to which this post-processor has been assigned.</param>
        public override void ApplyPreferences(ILightingSystemPreferences preferences)
        {



        }


        /// <summary>
        /// This method is called after all frame rendering is completed and before presenting the frame on screen, but after all GPU rendering calls have completed.  Final rendering target defines where Lighting Manager was rendering its output to.  The default, and most common, case is that final rendering target = null = the back buffer.
        /// </summary>
        public override void EndFrameRendering()
        {
           

            // Advanced before Render so that the shader sees this frame's value.
            _tick += 3f;

            Render(this.ProcessorRenderTarget);
            // Call the base implementation to present this frame.
            base.EndFrameRendering();
        }
        /// <summary>
        /// Draws the whole texture at the origin, sized to the texture's own width and height
        /// rather than to the viewport.
        /// </summary>
        public void Render(RenderTarget2D texture)
        {
            

            //Render the background picture to screen.
            this._fullScreenRectangle = new Rectangle(0, 0, texture.Width, texture.Height);
            // A null target sends the draw to the back buffer rather than back into the
            // processor's own target.
            this.GraphicsDeviceManager.GraphicsDevice.SetRenderTarget(null);
            // Immediate sorting draws each sprite as soon as Draw is called, so the effect pass
            // applied next is still in force for that draw.
            Engine.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            if (IsActive)
            {
                _glitchEffect.Parameters["Tick"].SetValue(_tick);
                // Start and stop are drawn independently in [0, 1), so start can come out larger
                // than stop.
                _glitchEffect.Parameters["GlitchStart"].SetValue((float)_rnd.NextDouble());
                _glitchEffect.Parameters["GlitchStop"].SetValue((float)_rnd.NextDouble());
                // Scales the random value down by 1e13; for example, 0.5 becomes 5e-14.
                _glitchEffect.Parameters["Blur"].SetValue((float)_rnd.NextDouble() / 10000000000000 );
                _glitchEffect.CurrentTechnique.Passes[0].Apply();

                Engine.SpriteBatch.Draw(texture, _fullScreenRectangle, Color.White);
            }
            else
            {
                Engine.SpriteBatch.Draw(texture, _fullScreenRectangle, Color.White);
            }
            Engine.SpriteBatch.End();
        }
        public void LoadContent(ContentManager manager)
        {
       
            _glitchEffect = manager.Load<Effect>("Post Processing/Glitch/Glitch");
        }
       
    }
}

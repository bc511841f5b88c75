/*
 * Shows frames per second as on-screen text: Draw counts each frame it is called, and Update adds
 * up game time and, once more than a second has built up, shows that count and starts counting
 * again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ValdaLor;

public class FrameRateCounter : Component
{
    SpriteBatch spriteBatch;
    SpriteFont spriteFont;

    int frameRate = 0;
    int frameCounter = 0;
    TimeSpan elapsedTime = TimeSpan.Zero;

    public FrameRateCounter()
    {
        spriteBatch = ValdaLor.Engine.SpriteBatch;
        spriteFont = Engine.Services.GetService<FontManager>().GetFont("FPSFont");
    }

    public FrameRateCounter(GameScreen parent)
        : base(parent)
    {
        spriteBatch = ValdaLor.Engine.SpriteBatch;
        spriteFont = Engine.Services.GetService<FontManager>().GetFont("FPSFont");
    }

    public override void Update()
    {
        elapsedTime += ValdaLor.Engine.GameTime.ElapsedGameTime;

        if (elapsedTime > TimeSpan.FromSeconds(1))
        {
            // Subtracting one second rather than zeroing keeps the leftover time, so 1.02 s
            // becomes 0.02 s and the next window stays aligned.
            elapsedTime -= TimeSpan.FromSeconds(1);
            frameRate = frameCounter;
            frameCounter = 0;
        }
    }

    /// <summary>
    /// Adds this counter to each given screen's components, skipping screens that already hold it.
    /// </summary>
    public void AssignParents(params GameScreen[] parents)
    {
        for (int i = 0; i < parents.Length; i++)
            if (!parents[i].components.Contains(this)) parents[i].components.Add(this);
    }

    public void Draw()
    {
        frameCounter++;

        string fps = string.Format("fps: {0}", frameRate);

        if (spriteFont != null)
        {
            Engine.SpriteBatch.DrawString(spriteFont, fps, new Vector2(100, 600), Color.White);
        }
    }
}

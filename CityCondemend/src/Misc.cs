/*
 * Holds plain data for shop weapon entries and for rooftop targets that draw a two-layer health
 * bar with the engine's shared sprite batch. The target's constructor builds both bar textures
 * with Util.DrawRectangle and fixes their heights, and DrawHealth places both bars at
 * healthTexPosition and draws them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ValdaLor;

namespace CityCondemend
{
    class WeaponItem
    {
        public Texture2D texture;
        public Texture2D tabTexture;
        public bool isSelected;
        public bool IsBought;
        public string WeaponName;
        public string Info;
        public string WeaponTitle;
        public int Price;
        public int AmunoPrice;
        public Vector2 pos;
        public int amunoWithPlayer;
    }
    class RoofTarget
    {
        public SunburnObject targetBody;
        public SunburnObject HealthBox;
        public Texture2D healthText;
        public Texture2D healthBackText;
        public Rectangle healthRect;
        public Rectangle healthBackRect;
        public Vector2 healthTexPosition;
        public float health;

        /// <summary>
        /// Moves both bars to healthTexPosition minus the offsets, e.g. position (200, 100) with
        /// offsets 25 and 20 gives (175, 80).
        /// </summary>
        public void SetUpHealth(int widthOffset, int heightOffset, int thickness)
        {
            this.healthRect.X = this.healthBackRect.X = (int)this.healthTexPosition.X - widthOffset;
            this.healthRect.Y = this.healthBackRect.Y = (int)this.healthTexPosition.Y - heightOffset;
            this.healthRect.Width = thickness;
        }

        public void DrawHealth()
        {
            this.healthRect.X = this.healthBackRect.X = (int)this.healthTexPosition.X;
            this.healthRect.Y = this.healthBackRect.Y = (int)this.healthTexPosition.Y;
            this.healthRect.Width = 50;
            // The cast happens before halving, so health 100 gives width 50, filling the 50-wide
            // background, and 99.9 gives 49.
            this.healthRect.Width = (int)health / 2;
            // The background is drawn first so the green fill lies on top; both calls must run
            // between Begin and End on the sprite batch.
            Engine.SpriteBatch.Draw(this.healthBackText, this.healthBackRect, Color.White);
            Engine.SpriteBatch.Draw(this.healthText, this.healthRect, Color.White);
        }
        public bool isBatAttacking;
        public bool isZombieAttacking;
        public bool isDisplayedHealth;
        public RoofTarget() : base()
        {
            this.healthText = Util.DrawRectangle(Color.DarkGreen);
            this.healthBackText = Util.DrawRectangle(Color.Gray);

            this.healthRect.Height = 10;
            this.healthBackRect.Height = 10;
            this.healthBackRect.Width = 50;

        }
    }
}

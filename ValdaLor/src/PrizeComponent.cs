using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace ValdaLor
{
    /// <summary>
    /// Manages awards for completing elements of a game.  Useful for adding 
    /// fun elements like achievements to a game.
    /// </summary>
    public class PrizeComponent : Component
    {
        #region Constants

        /// <summary>
        /// How long the announcement takes to fade in or out.
        /// </summary>
        const float AnnouncementFadeLength = 0.25f;

        /// <summary>
        /// How long the announcement is fully displayed for.
        /// </summary>
        const float AnnouncementLength = 2f;

        /// <summary>
        /// How many pixels the icon is inset from the left and top edges of
        /// the box.
        /// </summary>
        const int IconOffsetX = 11;
        const int IconOffsetY = 8;

        /// <summary>
        /// The point about which the announcement text is centered.
        /// </summary>
        const int TextCenterX = 161;
        const int TextCenterY = 25;

        #endregion

        #region Events

        /// <summary>
        /// Fired when an award is unlocked.
        /// </summary>
        public event EventHandler<PrizeUnlockedEventArgs> AwardUnlocked;

        #endregion

        #region Variables

        /// <summary>
        /// List of unlocked prizes.
        /// </summary>
        readonly List<Prize> unlockedPrize;

        /// <summary>
        /// List of prizes that the player has just unlocked, and
        /// that still need to display their announcement to the player.
        /// </summary>
        readonly Queue<Prize> justUnlocked;

        /// <summary>
        /// Timer that keeps track of the currently displayed announcement.
        /// When the announcement is finished, the next one will appear (if
        /// another one is waiting).
        /// </summary>
        float announcementTimer;

        /// <summary>
        /// Background image that fades in and out when the announcement is shown.
        /// </summary>
        Texture2D announcementBackground;

        /// <summary>
        /// Sound effect that plays when the announcement is shown.
        /// </summary>
        SoundEffect announcementSound;

        /// <summary>
        /// Font used to draw the award name during the announcement.
        /// </summary>
        SpriteFont announcementFont;

        /// <summary>
        /// Render device.
        /// </summary>
        GraphicsDevice graphicsDevice;

        /// <summary>
        /// Draws the announcement, begun and ended in Draw.
        /// </summary>
        SpriteBatch spriteBatch;

        /// <summary>
        /// True if the announcement is currently on screen, false otherwise.
        /// </summary>
        bool showAnnouncement;

        /// <summary>
        /// The game time being used to update the prizes.
        /// This value is changed through the SetGameTime() method.
        /// </summary>
        float elapsedTime;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of awards specified in the constructor.
        /// </summary>
        public List<Prize> Prizes { get; private set; }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a collection of awards that the player can unlock.  
        /// The given backgound image and sound effect are used to display 
        /// an announcement every time a new award is unlocked.
        /// </summary>
        /// <param name="game">The game that this award system is added to.</param>
        /// <param name="background">Image displayed in the background 
        /// while the award announcement is shown.</param>
        /// <param name="sound">Sound that is played when an award
        /// announcement is displayed.</param>
        /// <param name="font">Font used when displaying text during the
        /// announcement.</param>
        /// <param name="awards">List of awards that can be unlocked.</param>
        /// <param name="device">The graphics device used for drawing.</param>
        public PrizeComponent(Game game, Texture2D background, SoundEffect sound,
            SpriteFont font, List<Prize> awards, GraphicsDevice device)
        {
            unlockedPrize = new List<Prize>();
            justUnlocked = new Queue<Prize>();

            DrawOrder = Int32.MaxValue;

            announcementBackground = background;
            announcementSound = sound;
            announcementFont = font;
            Prizes = awards;
            Prizes.ForEach(a => a.LoadTexture(game.Content));

            graphicsDevice = device;
            spriteBatch = new SpriteBatch(graphicsDevice);
        }

        #endregion

        #region Response sizing

        /// <summary>
        /// Helper for determining the location at which we should
        /// show the currently unlocked award name string.
        /// </summary>
        Vector2 GetNamePosition(Rectangle announcementBounds)
        {
            // Work out where to draw the unlocked award name.
            Vector2 position = new Vector2(announcementBounds.X + TextCenterX,
                                           announcementBounds.Y + TextCenterY);

            // Measure the unlocked award name to center it.
            Vector2 size = announcementFont.MeasureString(justUnlocked.Peek().Name);

            position -= size / 2;

            return new Vector2((int)position.X, (int)position.Y);
        }

        /// <summary>
        /// Helper for determining the bounds in which to show
        /// the unlocked award icon.
        /// </summary>
        static Rectangle GetIconBounds(Rectangle announcementBounds)
        {
            return new Rectangle(announcementBounds.X + IconOffsetX,
                                 announcementBounds.Y + IconOffsetY,
                                 64, 64);
        }

        /// <summary>
        /// Helper for calculating the screen bounds in which
        /// to show the unlocked award announcement, keeping a
        /// border of a tenth of the back buffer size.
        /// </summary>
        Rectangle CalculateAnnouncementBounds()
        {
            int xSafeBorder = (int)(graphicsDevice.PresentationParameters.BackBufferWidth * 0.1f);
            int ySafeBorder = (int)(graphicsDevice.PresentationParameters.BackBufferHeight * 0.1f);

            Rectangle bounds = new Rectangle(0, 0,
                                             announcementBackground.Width,
                                             announcementBackground.Height);

            int topSafe = ySafeBorder;
            int vCenter = graphicsDevice.PresentationParameters.BackBufferHeight / 2 - bounds.Height / 2;
            int bottomSafe = graphicsDevice.PresentationParameters.BackBufferHeight - ySafeBorder - bounds.Height;

            int leftSafe = xSafeBorder;
            int hCenter = graphicsDevice.PresentationParameters.BackBufferWidth / 2 - bounds.Width / 2;
            int rightSafe = graphicsDevice.PresentationParameters.BackBufferWidth - xSafeBorder - bounds.Width;

            switch (Guide.NotificationPosition)
            {
                case NotificationPosition.BottomCenter:
                    bounds.X = hCenter;
                    bounds.Y = bottomSafe;
                    break;
                case NotificationPosition.BottomLeft:
                    bounds.X = leftSafe;
                    bounds.Y = bottomSafe;
                    break;
                case NotificationPosition.BottomRight:
                    bounds.X = rightSafe;
                    bounds.Y = bottomSafe;
                    break;
                case NotificationPosition.Center:
                    bounds.X = hCenter;
                    bounds.Y = vCenter;
                    break;
                case NotificationPosition.CenterLeft:
                    bounds.X = leftSafe;
                    bounds.Y = vCenter;
                    break;
                case NotificationPosition.CenterRight:
                    bounds.X = rightSafe;
                    bounds.Y = vCenter;
                    break;
                case NotificationPosition.TopCenter:
                    bounds.X = hCenter;
                    bounds.Y = topSafe;
                    break;
                case NotificationPosition.TopLeft:
                    bounds.X = leftSafe;
                    bounds.Y = topSafe;
                    break;
                case NotificationPosition.TopRight:
                    bounds.X = rightSafe;
                    bounds.Y = topSafe;
                    break;
            }

            return bounds;
        }

        #endregion

        #region Set game time for update

        /// <summary>
        /// Sets the amount of seconds that have passed since the previous
        /// frame.
        /// </summary>
        /// <param name="gTime">The elapsed time.</param>
        public void SetGameTime(float gTime)
        {
            elapsedTime = gTime;
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Updates the award system.
        /// </summary>
        public override void Update()
        {
            // Should we be displaying the award announcement?
            if (justUnlocked.Count > 0)
            {
                // has the unlock animation just been started?
                if (!showAnnouncement)
                {
                    // reset the timer
                    announcementTimer = 0;

                    // begin the announcement
                    showAnnouncement = true;

                    // play the sound
                    announcementSound.Play();
                }
                else
                {
                    // update the timer
                    announcementTimer += elapsedTime;

                    // has this one finished fading out?
                    if (announcementTimer >= AnnouncementLength + AnnouncementFadeLength * 2)
                    {
                        showAnnouncement = false;
                        justUnlocked.Dequeue();
                    }
                }
            }
        }

        /// <summary>
        /// Draws the award system.
        /// </summary>
        public override void Draw()
        {
            if (showAnnouncement)
            {
                // Work out the transparency to use when drawing the
                // announcement, based on the current state of the timer.
                float alpha = 1.0f;

                // fade the texture in initially
                if (announcementTimer < AnnouncementFadeLength)
                    alpha = announcementTimer / AnnouncementFadeLength;
                // fade out in the end
                else if (announcementTimer > AnnouncementLength + AnnouncementFadeLength)
                    alpha = 1.0f - ((announcementTimer - AnnouncementLength - AnnouncementFadeLength) / AnnouncementFadeLength);

                // Work out where to draw the unlocked award announcement.
                Rectangle announcementBounds = CalculateAnnouncementBounds();

                // Fade the announcement texture in and out over its first and last few frames
                Color color = new Color(255f, 255f, 255f, alpha);
                Color colorBlack = new Color(0f, 0f, 0f, alpha);

                // Draw the unlocked achievement announcement.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                spriteBatch.Draw(announcementBackground,
                          announcementBounds, color);

                spriteBatch.Draw(justUnlocked.Peek().Texture,
                          GetIconBounds(announcementBounds), color);

                spriteBatch.DrawString(announcementFont,
                          justUnlocked.Peek().Name,
                          GetNamePosition(announcementBounds), colorBlack);
                spriteBatch.End();
            }

            base.Draw();
        }

        #endregion

        #region Award by name

        /// <summary>
        /// Finds a award with a given name.
        /// </summary>
        /// <param name="name">Name of the award to find.</param>
        /// <returns>Prize with the given name, or null if one
        /// was not found.</returns>
        public Prize GetAwardByName(string name)
        {
            return ValdaLorUtilities.Find(Prizes, a => a.Name == name);
        }

        #endregion

        #region Unlock prize

        /// <summary>
        /// Determines if a given award has been unlocked.
        /// </summary>
        /// <param name="award">Award to check if unlocked or not.</param>
        /// <returns>True if the prize has been unlocked, false otherwise.</returns>
        public bool IsAwardUnlocked(Prize award)
        {
            return unlockedPrize.Contains(award);
        }

        /// <summary>
        /// Unlocks a given award.
        /// </summary>
        /// <param name="award">Prize to unlock.</param>
        public void UnlockAward(Prize award)
        {
            // only known awards that are still locked get unlocked
            // and queued for their announcement
            if (Prizes.Contains(award) && !IsAwardUnlocked(award))
            {
                unlockedPrize.Add(award);
                justUnlocked.Enqueue(award);
                if (AwardUnlocked != null)
                    AwardUnlocked(this, new PrizeUnlockedEventArgs(award));
            }
        }

        #endregion

        #region Save and load

        /// <summary>
        /// Saves the users list of awards that are unlocked.
        /// </summary>
        /// <param name="file">The file that will store the users list of
        /// unlocked awards. This will also be the same file that is passed to
        /// LoadUnlockedAwards().</param>
        public void SaveUnlockedAwards(string file)
        {
            if (File.Exists(file)) File.Delete(file);

            // save the unlocked awards to file
            using (StreamWriter writer = new StreamWriter(file))
            {
                unlockedPrize.ForEach(a => writer.WriteLine(a.Name));
            }
        }


        /// <summary>
        /// Loads the user list of unlocked awards.
        /// </summary>
        /// <param name="file">The file path to load the list of
        /// unlocked awards from.</param>
        public void LoadUnlockedAwards(string file)
        {
            // remove all previous awards
            unlockedPrize.Clear();

            using (StreamReader reader = new StreamReader(file))
            {
                while (!reader.EndOfStream)
                {
                    // load the name on the line
                    Prize prize =
                        GetAwardByName(reader.ReadLine());

                    // if it isn't null
                    if (prize != null)
                        unlockedPrize.Add(prize);
                }
            }
        }

        #endregion

        #region Dispose
        
        /// <summary>
        /// Cleans up the unmanaged and managed resources used 
        /// by the instance of this class.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up the unmanaged and managed resources used 
        /// by the instance of this class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    unlockedPrize.Clear();
                    justUnlocked.Clear();

                    announcementBackground.Dispose();
                    announcementSound.Dispose();
                    announcementFont = null;
                }
            }
        }

        #endregion
    }
}

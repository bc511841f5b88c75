using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor
{
    /// <summary>
    /// A menu component that will visually display a menu to the user.
    /// This can be used for a pause screen, a level select screen, or 
    /// settings.
    /// </summary>
    public class DrawMenu : Component, I2DComponent
    {
        #region Menu Item Inner Class

        /// <summary>
        /// A item on a draw menu that will be display.
        /// </summary>
        private class MenuItem
        {
            #region Accessors

            /// <summary>
            /// The item of the menu such as 'New Game'.
            /// </summary>
            public string Item { get; set; }

            /// <summary>
            /// The position the item will be display at. The x-position will
            /// be 0 and the y-position will be incremeneted by the font size
            /// for the next added menu item.
            /// </summary>
            public Vector2 Position { get; set; }

            /// <summary>
            /// The color of the text when it is not active.
            /// </summary>
            public Color Color { get; set; }

            /// <summary>
            /// The color of the text when it is active.
            /// </summary>
            public Color SelectionColor { get; set; }

            /// <summary>
            /// The color that will be displayed for this item.
            /// </summary>
            public Color DisplayColor { get; set; }

            /// <summary>
            /// If true, the menu uses this item, otherwise the item is meant
            /// to be passed over by the selector.
            /// 
            /// NOTE: If an item is not selectable, the item around it is NOT
            /// aware of this.
            /// </summary>
            public bool IsSelectable { get; set; }

            #endregion

            /// <summary>
            /// Creates a new MenuItem.
            /// </summary>
            public MenuItem()
            {
                Color = Color.White;
                SelectionColor = Color.Red;
                DisplayColor = Color.White;
            }
        }

        #endregion

        #region Types Variables

        /// <summary>
        /// The sprite batch that draws the menu system.
        /// </summary>
        private SpriteBatch menuSpriteBatch;

        private string fontName = string.Empty;
        /// <summary>
        /// The name of the SpriteFont to load from the FontManager.
        /// </summary>
        public string FontName
        {
            get { return fontName; }
            set
            {
                fontName = value;
                spriteFont = Engine.Services.GetService<FontManager>().GetFont(fontName);
            }
        }
        /// <summary>
        /// The sprite font used when printing items to the menu.
        /// </summary>
        private SpriteFont spriteFont;

        /// <summary>
        /// All of the menu items to display. Each element in the list is a
        /// separate option in this menu.
        /// </summary>
        private List<MenuItem> menuItems;

        /// <summary>
        /// A background image that the menu may display under the items. This
        /// is therefor optional.
        /// </summary>
        private Texture2D spriteTexture;
        /// <summary>
        /// Standard getter and setter for background image displayed under 
        /// the menu items.
        /// </summary>
        public Texture2D Texture
        {
            get { return spriteTexture; }
            set { spriteTexture = value; }
        }

        /// <summary>
        /// The rectangle that the background image will be displayed on.
        /// </summary>
        private Rectangle rectangle;
        /// <summary>
        /// The rectangle the component will be displayed in. By default, this
        /// matches the size of the entire screen. However, the user can
        /// create a different rectangle and call this getter/setter to 
        /// change this when passing in a background image.
        /// </summary>
        public virtual Rectangle Rectangle
        {
            get { return rectangle; }
            set { rectangle = value; }
        }
        /// <summary>
        /// Standard getter and setter of the font the menu will use to write 
        /// all the menu items in.
        /// </summary>
        public SpriteFont SpriteFont
        {
            get { return spriteFont; }
            set { spriteFont = value; }
        }

        #region Temp Varaibels

        #region Consturctor Variables

        /// <summary>
        /// The position an added item will have. This increments as the user
        /// adds menu items without giving a position.
        /// </summary>
        private Vector2 tempPosition = new Vector2(100, 100);

        /// <summary>
        /// The color an added item will have. This color is used when an item
        /// is not in the selected state.
        /// </summary>
        private Color tempColor = Color.White;

        /// <summary>
        /// The color an added item will have. This color is used when an item
        /// is in the sected state.
        /// </summary>
        private Color tempSelectionColor = Color.Red;

        /// <summary>
        /// The default selectabilty of an added item.
        /// </summary>
        private bool tempIsSelectable = true;

        #endregion

        /// <summary>
        /// Number of items in the menu. This is refreshed every time the
        /// menu is drawn.
        /// </summary>
        private int menuItemCount;

        /// <summary>
        /// Represents a temporary item. This can be used off the top-of-hand
        /// without the garbage collector kicking in. Specically this is used
        /// when looking up menu items by name in this class.
        /// </summary>
        private MenuItem tempItem;

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new DrawMenu with the same defaults as the constructor
        /// with no parameters.
        /// </summary>
        /// <param name="parent">The parent screen this component will 
        /// belong to.</param>
        public DrawMenu(GameScreen parent)
            : base(parent)
        {
            SetUp(spriteTexture);
        }

        /// <summary>
        /// Creates a new DrawMenu. By default, the SpriteFont of this will
        /// be set to FontManager's default font.
        /// </summary>
        public DrawMenu()
        {
            SetUp(null);
        }

        /// <summary>
        /// Creates a new DrawMenu with a background texture that will be
        /// displayed under the menu.
        /// </summary>
        /// <param name="texture">The texture of the background under the 
        /// menu.</param>
        public DrawMenu(Texture2D texture)
        {
            SetUp(texture);
        }

        /// <summary>
        /// Sets up the DrawMenu.
        /// </summary>
        /// <param name="texture">An optional texture that will be displayed
        /// in the background of the menu.</param>
        void SetUp(Texture2D texture)
        {
            spriteFont = Engine.Services.GetService<FontManager>().GetFont();

            if (texture != null)
                spriteTexture = texture;

            menuItems = new List<MenuItem>();
            rectangle = new Rectangle(0, 0,
                Engine.GraphicsDevice.Viewport.Width,
                Engine.GraphicsDevice.Viewport.Height);

            menuSpriteBatch = new SpriteBatch(Engine.GraphicsDevice);
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the menu to the screen.
        /// </summary>
        public override void Draw()
        {
            menuSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            if (spriteTexture != null)
                // draw the sprite
                menuSpriteBatch.Draw(spriteTexture, rectangle, Color.White);

            menuItemCount = menuItems.Count;

            for (int i = 0; i < menuItemCount; i++)
            {
                menuSpriteBatch.DrawString(spriteFont, menuItems[i].Item,
                    menuItems[i].Position, menuItems[i].DisplayColor);
            }

            menuSpriteBatch.End();
            Engine.GraphicsDevice.BlendState = BlendState.Opaque;
            Engine.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
        }

        #endregion

        #region Add Menu Item

        /// <summary>
        /// Adds an item to the menu.
        /// </summary>
        /// <param name="name">The name of the item to add menu.</param>
        public void Add(string name)
        {
            Add(name, tempPosition, tempColor, tempSelectionColor,
                tempIsSelectable);
            tempPosition += new Vector2(0, 20);
        }

        /// <summary>
        /// Adds an item to the menu.
        /// </summary>
        /// <param name="name">The name of the item to add menu.</param>
        /// <param name="color">The color of the item when it is not 
        /// selected.</param>
        public void Add(string name, Color color)
        {
            Add(name, tempPosition, color, tempSelectionColor,
                tempIsSelectable);
            tempPosition += new Vector2(0, 20);
        }

        /// <summary>
        /// Adds an item to the menu.
        /// </summary>
        /// <param name="name">The name of the item to add menu.</param>
        /// <param name="color">The color of the item when it is not 
        /// selected.</param>
        /// <param name="isSelectable">If true, the selector over the menu
        /// may actively select this. Otherwise, the selector acts as through 
        /// this menu item does not exists, and if this menu item is selected
        /// by the user, the component that is using this DrawMenu may not
        /// be able to do anything.</param>
        public void Add(string name, Color color, bool isSelectable)
        {
            Add(name, tempPosition, color, tempSelectionColor,
                isSelectable);
            tempPosition += new Vector2(0, 20);
        }

        /// <summary>
        /// Adds an item to the menu.
        /// </summary>
        /// <param name="name">The name of the item to add menu.</param>
        /// <param name="isSelectable">If true, the selector over the menu
        /// may actively select this. Otherwise, the selector acts as through 
        /// this menu item does not exists, and if this menu item is selected
        /// by the user, the component that is using this DrawMenu may not
        /// be able to do anything.</param>
        public void Add(string name, bool isSelectable)
        {
            Add(name, tempPosition, tempColor, tempSelectionColor,
                isSelectable);
            tempPosition += new Vector2(0, 20);
        }

        /// <summary>
        /// Adds an item to the menu.
        /// </summary>
        /// <param name="name">The name of the item to add menu.</param>
        /// <param name="color">The color of the item when it is not 
        /// selected.</param>
        /// <param name="selectionColor">The color of the item when it is
        /// selected.</param>
        public void Add(string name, Color color, Color selectionColor)
        {
            Add(name, tempPosition, color, selectionColor, tempIsSelectable);
            tempPosition += new Vector2(0, 20);
        }

        /// <summary>
        /// Adds an item to the menu.
        /// </summary>
        /// <param name="name">The name of the item to add menu.</param>
        /// <param name="position">The position of the item when being printed
        /// to screen of this menu.</param>
        public void Add(string name, Vector2 position)
        {
            Add(name, position, tempColor, tempSelectionColor, tempIsSelectable);
        }

        /// <summary>
        /// Adds an item to the menu.
        /// </summary>
        /// <param name="name">The name of the item to add menu.</param>
        /// <param name="position">The position of the item when being printed
        /// to screen of this menu.</param>
        /// <param name="color">The color of the item when it is not 
        /// selected.</param>
        public void Add(string name, Vector2 position, Color color)
        {
            Add(name, position, color, tempSelectionColor, tempIsSelectable);
        }

        /// <summary>
        /// Adds an item to the menu.
        /// </summary>
        /// <param name="name">The name of the item to add menu.</param>
        /// <param name="position">The position of the item when being printed
        /// to screen of this menu.</param>
        /// <param name="color">The color of the item when it is not 
        /// selected.</param>
        /// <param name="selectionColor">The color of the item when it is
        /// selected.</param>
        /// <param name="isSelectable">If true, the selector over the menu
        /// may actively select this. Otherwise, the selector acts as through 
        /// this menu item does not exists, and if this menu item is selected
        /// by the user, the component that is using this DrawMenu may not
        /// be able to do anything.</param>
        public void Add(string name, Vector2 position, Color color, 
            Color selectionColor, bool isSelectable)
        {
            // create a temp variable that will 
            // represent a menu item
            MenuItem tempItem = new MenuItem();
            tempItem.Color = color;
            tempItem.IsSelectable = isSelectable;
            tempItem.Position = position;
            tempItem.SelectionColor = selectionColor;
            tempItem.Item = name;
            tempItem.DisplayColor = color;

            // add the menu item to the list
            menuItems.Add(tempItem);

            // by default, set the first element to be
            // the one selected
            if (menuItems.Count == 1)
                menuItems[0].DisplayColor = menuItems[0].SelectionColor;
        }

        #endregion

        #region Remove Menu Item

        /// <summary>
        /// Removes an item based on that items name.
        /// </summary>
        /// <param name="name">The name of the menu item to remove.</param>
        public void Remove(string name)
        {
            tempItem = ValdaLorUtilities.Find(menuItems, m => m.Item == name);
            if (tempItem != null) menuItems.Remove(tempItem);
        }

        /// <summary>
        /// Removes an item based on the index position.
        /// </summary>
        /// <param name="index">The index of the menu item to remove.</param>
        public void Remove(int index)
        {
            menuItems.RemoveAt(index);
        }

        #endregion

        /// <summary>
        /// Gets the selected item in this menu.
        /// </summary>
        /// <returns>Returns the currently selected item in this
        /// menu. The item's actual name is returned.</returns>
        public string SelectedItem()
        {
            tempItem = ValdaLorUtilities.Find(menuItems, (MenuItem m) =>
            {
                return m.DisplayColor == m.SelectionColor;
            });

            if (tempItem != null)
            {
                return tempItem.Item;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Makes an item already in this DrawMenu's list of items to be the
        /// default selected item.
        /// </summary>
        /// <param name="name">The name of the item to be default selected.</param>
        public void DefaultSelected(string name)
        {
            tempItem = ValdaLorUtilities.Find(menuItems, m => m.Item == name);
            if (tempItem != null)
            {
                menuItems.ForEach(m => m.DisplayColor = m.Color);
                tempItem.DisplayColor = tempItem.SelectionColor;
            }
        }

        /// <summary>
        /// Moves the menu displayer to the next item forward. The item
        /// that is then selected is the item after the selected item.
        /// </summary>
        public void SelectNext()
        {
            tempItem = ValdaLorUtilities.Find(menuItems, (MenuItem m) =>
            {
                return m.DisplayColor == m.SelectionColor;
            });
            tempItem.DisplayColor = tempItem.Color;
            int index = menuItems.IndexOf(tempItem);

            // if at the end of the list
            if (index == menuItems.Count - 1)
            {
                menuItems[0].DisplayColor = menuItems[0].SelectionColor;
            }
            else
            {
                menuItems[index + 1].DisplayColor = menuItems[index + 1].SelectionColor;
            }
        }

        /// <summary>
        /// Moves the menu displayer to the previous item back. The item 
        /// that is then selected is the item before the selected item.
        /// </summary>
        public void SelectPrevious()
        {
            tempItem = ValdaLorUtilities.Find(menuItems, (MenuItem m) =>
            {
                return m.DisplayColor == m.SelectionColor;
            });
            tempItem.DisplayColor = tempItem.Color;
            int index = menuItems.IndexOf(tempItem);

            // if at the start of the list
            if (index == 0)
            {
                menuItems[menuItems.Count - 1].DisplayColor =
                    menuItems[menuItems.Count - 1].SelectionColor;
            }
            else
            {
                menuItems[index - 1].DisplayColor = 
                    menuItems[index - 1].SelectionColor;
            }
        }

        #region Dispose

        /// <summary>
        /// Disposes of this DrawMenu. This set all ol the fields in this
        /// to null.
        /// 
        /// WARNING: Once this has been called, this instance of DrawMenu
        /// should not be called anymore.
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
                    menuSpriteBatch.Dispose();
                    spriteFont = null;
                    menuItems = null;
                    spriteTexture = null;
                }
            }
        }

        #endregion

    }
}

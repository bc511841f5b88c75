/*
 * Base of every engine and game part that lives on a GameScreen. A component made without a
 * parent joins the engine's background screen, so its Update still runs every frame.
 */
using System;

namespace ValdaLor
{
    public class Component : IDisposable
    {
        public GameScreen parent;

        protected string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        bool visible = true;
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        bool initialized;
        public bool Initialized
        {
            get { return initialized; }
            set { initialized = value; }
        }

        bool isDisposable = true;
        public bool IsDisposable
        {
            get { return isDisposable; }
            set { isDisposable = value; }
        }

        /// <summary>
        /// Raised when DrawOrder changes, so the parent's collection can re-sort its draw order.
        /// </summary>
        public event ComponentDrawOrderChangedEventHandler DrawOrderChanged;

        int drawOrder;
        public int DrawOrder
        {
            get { return drawOrder; }
            set
            {
                int last = drawOrder;
                drawOrder = value;
                if (DrawOrderChanged != null && last != value)
                {
                    DrawOrderChanged(this, new ComponentDrawOrderChangedEventArgs(this, last, parent != null ? parent.components : null));
                }
            }
        }

        public Component()
        {
            InitializeComponent(Engine.BackgroundScreen);
        }

        public Component(GameScreen parent)
        {
            InitializeComponent(parent);
        }

        void InitializeComponent(GameScreen screen)
        {
            parent = screen;
            if (screen != null && !screen.components.Contains(this))
            {
                screen.components.Add(this);
            }
            initialized = true;
        }

        public virtual void Update()
        {
        }

        public virtual void Draw()
        {
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

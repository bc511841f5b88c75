/*
 * A screen of components. Made with a name, it joins Engine.GameScreens and is initialized; the
 * engine reads its blocking flags to decide which screens update, draw and take input.
 */
using System.Collections.Generic;

namespace ValdaLor
{
    public class GameScreen
    {
        public ComponentCollection components = new ComponentCollection();

        string name;
        public string Name
        {
            get { return name; }
        }

        public bool Visible = true;
        public bool Initialized;
        public bool BlocksUpdate;
        public bool BlocksDraw;
        public bool BlocksInput;
        public bool OverrideUpdateBlocked;
        public bool OverrideDrawBlocked;
        public bool OverrideInputBlocked;
        public bool InputDisabled;
        public bool IsInputAllowed = true;

        public GameScreen(string name)
        {
            this.name = name;
            Engine.GameScreens.Add(this);
            Initialized = true;
        }

        /// <summary>
        /// Updates each initialized component over a copy of the list, since components may add
        /// components while they update.
        /// </summary>
        public virtual void Update()
        {
            List<Component> updating = new List<Component>(components);
            for (int i = 0; i < updating.Count; i++)
            {
                if (updating[i].Initialized)
                {
                    updating[i].Update();
                }
            }
        }

        /// <summary>
        /// Draws the visible, initialized components of the given kind in DrawOrder.
        /// </summary>
        public virtual void Draw(ComponentOfType type)
        {
            List<Component> drawing = new List<Component>();
            foreach (Component c in components.InDrawOrder())
            {
                drawing.Add(c);
            }
            for (int i = 0; i < drawing.Count; i++)
            {
                Component c = drawing[i];
                if (!c.Visible || !c.Initialized) continue;
                bool is2D = c is I2DComponent;
                bool is3D = c is I3DComponent;
                if (type == ComponentOfType.All
                    || (type == ComponentOfType.Both && (is2D || is3D))
                    || (type == ComponentOfType.Component2D && is2D)
                    || (type == ComponentOfType.Component3D && is3D))
                {
                    c.Draw();
                }
            }
        }

        /// <summary>
        /// Disposes and removes the disposable components; the screen itself stays usable.
        /// </summary>
        public virtual void Dispose()
        {
            List<Component> all = new List<Component>(components);
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].IsDisposable)
                {
                    all[i].Dispose();
                    components.Remove(all[i]);
                }
            }
        }
    }
}

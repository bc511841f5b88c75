/*
 * The components of one GameScreen, in the order they were added, with a draw order (indexes
 * sorted by DrawOrder, ties in adding order) that follows DrawOrder changes.
 */
using System.Collections;
using System.Collections.Generic;

namespace ValdaLor
{
    public class ComponentCollection : IEnumerable<Component>
    {
        List<Component> items = new List<Component>();
        List<int> drawOrder = new List<int>();

        public int Count
        {
            get { return items.Count; }
        }

        public Component this[int index]
        {
            get { return items[index]; }
        }

        public void Add(Component component)
        {
            items.Add(component);
            component.DrawOrderChanged += OnDrawOrderChanged;
            SortDrawOrder();
        }

        public bool Remove(Component component)
        {
            if (!items.Remove(component)) return false;
            component.DrawOrderChanged -= OnDrawOrderChanged;
            SortDrawOrder();
            return true;
        }

        public bool Contains(Component component)
        {
            return items.Contains(component);
        }

        /// <summary>
        /// Walks the components from the smallest DrawOrder to the largest.
        /// </summary>
        public ComponentEnumerator InDrawOrder()
        {
            return new ComponentEnumerator(this, new List<int>(drawOrder));
        }

        void OnDrawOrderChanged(object sender, ComponentDrawOrderChangedEventArgs e)
        {
            SortDrawOrder();
        }

        void SortDrawOrder()
        {
            drawOrder.Clear();
            for (int i = 0; i < items.Count; i++) drawOrder.Add(i);
            drawOrder.Sort((a, b) => items[a].DrawOrder != items[b].DrawOrder ? items[a].DrawOrder.CompareTo(items[b].DrawOrder) : a.CompareTo(b));
        }

        public IEnumerator<Component> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}

/*
 * Carries a component, the draw order it had before the change, and the collection holding it, for
 * draw-order-change notifications.
 */
using System;

namespace ValdaLor
{
	public class ComponentDrawOrderChangedEventArgs : EventArgs
	{
		public Component Component;
		public int LastDrawOrder;
		public ComponentCollection ParentCollection;

		public ComponentDrawOrderChangedEventArgs( Component Component, int LastDrawOrder, ComponentCollection ParentCollection )
		{
			this.Component = Component;
			this.LastDrawOrder = LastDrawOrder;
			this.ParentCollection = ParentCollection;
		}
	}
}

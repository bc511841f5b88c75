/*
 * Stores game screens keyed by their Name. Removing a screen that is the engine's default screen
 * first makes the background screen the default. Disposing releases nothing.
 */
using System;
using System.Collections.ObjectModel;

namespace ValdaLor
{
    public class GameScreenCollection : KeyedCollection<string, GameScreen>, IDisposable
    {
        protected override string GetKeyForItem(GameScreen item)
        {
            return item.Name;
        }
        protected override void RemoveItem(int index)
        {
            GameScreen screen = Items[index];
            // Without this, the engine would keep a removed screen as its default.
            if (Engine.DefaultScreen == screen) Engine.DefaultScreen = Engine.BackgroundScreen;
            base.RemoveItem(index);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                }
            }
        }
    }
}

/*
 * Dispose frees nothing here because the owning screen manages components; it only suppresses
 * finalization.
 */
using System;

namespace ValdaLor 
{
    public partial class FpsCounter : Component
    {
        /// <summary>
        /// 使用されているすべてのリソースを解放します。
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 使用されているすべてのリソースを解放します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The lock on the instance stops two Dispose calls from running this body at the same
            // time.
            lock (this)
            {
                if (disposing)
                {
                    //コンポーネントはParent側が管理するので明示的にDisposeされてもなにもしない
                    //よってこの辺ではリソースの解放はしない
                }
            }
        }
    }
}

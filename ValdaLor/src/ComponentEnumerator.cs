/*
 * Walks a ComponentCollection in a caller-chosen order instead of its natural one. The Order list
 * holds indexes into the collection, and position moves along that list from -1 upward. MoveNext
 * advances the cursor, and Current looks up the component whose index sits at the cursor, so an
 * order of {2, 0, 1} yields item 2, then item 0, then item 1. GetEnumerator returns this same
 * object, so a foreach can use it, but the cursor is shared and Reset must be called before
 * walking again.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace ValdaLor
{
    /// <summary>
    /// Enumerator for ComponentCollection objects.
    /// </summary>
    public class ComponentEnumerator : IEnumerator, IDisposable
    {
        private ComponentCollection collection;
        /// <summary>
        /// Starts before the first entry. Current must not be read until MoveNext has returned
        /// true, because ordered[-1] throws.
        /// </summary>
        private int position = -1;

        /// <summary>
        /// Order in which the items are visited.
        /// </summary>
        private List<int> ordered = new List<int>();

        /// <summary>
        /// Current item the ComponentEnumerator is set at.
        /// </summary>
        /// <value>
        /// Current Value.
        /// </value>
        public object Current
        {
            get { return collection[ordered[position]]; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentEnumerator">ComponentEnumerator</see> type.
        /// </summary>
        /// <param name="Collection">Collection the Component Enumerator is to iterate through.</param>
        /// <param name="Order">The list of updateorder or drawing order, Smallest to Largest.</param>
        public ComponentEnumerator(ComponentCollection Collection, List<int> Order)
        {
            collection = Collection;
            // Keeps the caller's list itself, so changes made to Order after construction change
            // what is visited. The empty list from the field initializer is discarded here.
            ordered = Order;
        }

        /// <summary>
        /// Goes to the next item in the list.
        /// </summary>
        /// <returns>
        /// True or False.
        /// </returns>
        public bool MoveNext()
        {
            position++;
            // Ends once the cursor passes the last entry, so an empty Order makes the first call
            // return false.
            if (position == ordered.Count)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>
        /// IEnumerator.
        /// </returns>
        public IEnumerator GetEnumerator()
        {
            return this;
        }

        /// <summary>
        /// Sets position back to default -1.
        /// </summary>
        public void Reset()
        {
            position = -1;
        }

        /// <summary>
        /// Disposes the enumerator.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Disposes the enumerator.
        /// </summary>
        /// <param name='disposing'>
        /// The Dispose() boolean
        /// </param>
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

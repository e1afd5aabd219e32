/*
 * Collection that raises Changed around its item operations. Add and Insert both end in
 * InsertItem, Remove and RemoveAt in RemoveItem, and Clear in ClearItems.
 */
using System;
using System.Collections.ObjectModel;

namespace IxroRo
{
    public enum ChangeType
    {
        Added,
        BeforeRemoved,
        Removed,
        Cleared
    }

    public class ChangedEventArgs<T> : EventArgs
    {
        public ChangedEventArgs(ChangeType changeType, T changedItem)
        {
            ChangeType = changeType;
            ChangedItem = changedItem;
        }

        public ChangeType ChangeType { get; }

        public T ChangedItem { get; }
    }

    /// <summary>
    /// List that reports every change through Changed: after an item is added, before and after
    /// one is removed, and after the list is cleared.
    /// </summary>
    public class CollectionImpl<T> : Collection<T>
    {
        public event EventHandler<ChangedEventArgs<T>> Changed;

        /// <summary>
        /// Copies the items in index order into a new array; an empty collection gives an empty
        /// array.
        /// </summary>
        public T[] ToArray()
        {
            var array = new T[Count];
            CopyTo(array, 0);
            return array;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, new ChangedEventArgs<T>(ChangeType.Added, item));
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            // Handlers of BeforeRemoved still find the item in the list at its index.
            Changed?.Invoke(this, new ChangedEventArgs<T>(ChangeType.BeforeRemoved, item));
            base.RemoveItem(index);
            Changed?.Invoke(this, new ChangedEventArgs<T>(ChangeType.Removed, item));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            // Clear raises one Cleared event with default(T) and no Removed event per item, so
            // handlers must drop everything they track.
            Changed?.Invoke(this, new ChangedEventArgs<T>(ChangeType.Cleared, default(T)));
        }
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace MeltaRo
{
    /// <summary>
    /// An ObservableCollection that can add, insert, remove and replace many items with one
    /// notification, so a bound list is told once instead of once per item.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// The backing list. ObservableCollection always keeps its items in a List&lt;T&gt;, so the
        /// range methods can work on it directly; changing it raises no notification by itself.
        /// </summary>
        protected new List<T> Items => (List<T>)base.Items;

        /// <summary>
        /// Appends the items with one Add notification (nothing is raised for an empty range).
        /// </summary>
        public virtual void AddRange(IEnumerable<T> collection)
        {
            InsertRange(Count, collection);
        }

        /// <summary>
        /// Inserts the items at index, in their order, with one Add notification that starts at
        /// index.
        /// </summary>
        public void InsertRange(int index, IEnumerable<T> collection)
        {
            ArgumentNullException.ThrowIfNull(collection);
            ArgumentOutOfRangeException.ThrowIfNegative(index);
            ArgumentOutOfRangeException.ThrowIfGreaterThan(index, Count);

            CheckReentrancy();

            List<T> items = collection as List<T> ?? collection.ToList();
            if (items.Count == 0)
            {
                return;
            }

            Items.InsertRange(index, items);

            OnCountAndIndexerChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, index));
        }

        /// <summary>
        /// Removes each given item once (items not present are skipped) and raises one Reset.
        /// </summary>
        public void RemoveRange(IEnumerable<T> collection)
        {
            ArgumentNullException.ThrowIfNull(collection);

            CheckReentrancy();

            bool changed = false;
            foreach (T item in collection.ToList())
            {
                changed |= Items.Remove(item);
            }

            if (!changed)
            {
                return;
            }

            OnCountAndIndexerChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Replaces the whole content with the items and raises one Reset.
        /// </summary>
        public void ReplaceRange(IEnumerable<T> collection)
        {
            ArgumentNullException.ThrowIfNull(collection);

            CheckReentrancy();

            List<T> items = collection.ToList();
            Items.Clear();
            Items.AddRange(items);

            OnCountAndIndexerChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnCountAndIndexerChanged()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }
    }
}

/*
 * Keeps items in order by their IComparable ordering. Every insert path goes through Compare to
 * get the position, so callers cannot pick an index. Bulk loads use a single Reset notification or
 * grouped range inserts.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace MeltaRo
{
    internal sealed partial class SortedObservableCollection<T> : ObservableRangeCollection<T>
        where T : System.IComparable<T>
    {
        private const string _ErrorMessage = "Inserting and moving an item using an explicit index are not support by sorted observable collection";

        /// <summary>
        /// Invoke this method if the item could change its index in this <see cref="SortedObservableCollection{T}"/>
        /// </summary>
        public void RearrangeItem(T item)
        {
            if (item == null || Count < 2)
                return;

            var oldIndex = IndexOf(item);

            if (oldIndex == -1)
                return;

            // Compare sees the item still at oldIndex, so a later target is one too high once it
            // is removed; for example, oldIndex 1 and a result of 4 move the item to 3.
            var newIndex = Compare(item, 0, Count - 1, oldIndex);
            newIndex = newIndex > oldIndex ? newIndex - 1 : newIndex;

            if (oldIndex == newIndex)
                return;

            Move(oldIndex, newIndex);
        }

        protected override void InsertItem(int index, T item)
        {
            // The requested index is ignored, so Add and the base insert calls also land at the
            // sorted position.
            index = Compare(item, 0, Count - 1, null);
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Linear scan for the first element greater than item, skipping ignoreIndex; it gives
        /// Count if none is greater.
        /// </summary>
        private int SearchIndexByIteration(int lowIndex, int highIndex, T item, int? ignoreIndex = null)
        {
            for (int index = lowIndex; index <= highIndex; ++index)
            {
                if (ignoreIndex == index)
                    continue;
                if (item.CompareTo(this[index]) < 0)
                    return index;
            }
            return Count;
        }

        /// <summary>
        /// Replaces the contents with one Reset event instead of one event per item; when sorted is
        /// true, the caller must already pass ordered data.
        /// </summary>
        public void InitWithRange(IReadOnlyList<T> list, bool sorted)
        {
            Items.Clear();

            if (list.Count != 0)
            {
                Items.InsertRange(0, sorted ? list : list.Order().ToList());
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public override void AddRange(IEnumerable<T> collection)
        {
            if (collection is ICollection<T> collection1)
            {
                if (collection1.Count == 0)
                    return;
            }
            else if (!collection.Any())
                return;

            // ObservableCollection throws here if a CollectionChanged handler is modifying the
            // collection.
            CheckReentrancy();

            if (Count == 0)
            {
                InsertRange(0, collection.Order().ToList());
                return;
            }

            // Each positions group is computed against the current contents, so earlier inserts
            // push later groups right by curOffset; for example, groups at 1 and 2 with one item
            // each go to indexes 1 and 3.
            var groupsByIndex = collection
                .GroupBy(x => Compare(x, 0, Count - 1, null))
                .OrderBy(x => x.Key);

            var curOffset = 0;

            foreach (var grp in groupsByIndex)
            {
                var index = grp.Key;
                var items = grp.Order().ToList();

                InsertRange(index + curOffset, items);

                curOffset += items.Count;
            }
        }

        [Obsolete(_ErrorMessage)]
        public void Insert(int index, T item)
        {
            throw new System.NotSupportedException(_ErrorMessage);
        }
    }
}

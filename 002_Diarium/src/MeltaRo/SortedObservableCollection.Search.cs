namespace MeltaRo
{
    internal sealed partial class SortedObservableCollection<T>
    {
        /// <summary>
        /// Below this many candidates a straight walk is used instead of halving.
        /// </summary>
        private const int LinearSearchThreshold = 8;

        /// <summary>
        /// The index at which item belongs among the sorted items lowIndex..highIndex: the first
        /// index whose item is greater than it, so equal items go after the existing ones, or Count
        /// when none is greater. The item at ignoreIndex (the one being moved) is left out of the
        /// comparison; the result is an index of the list as it is now, as SearchIndexByIteration
        /// gives.
        /// </summary>
        private int Compare(T item, int lowIndex, int highIndex, int? ignoreIndex)
        {
            if (highIndex - lowIndex < LinearSearchThreshold)
            {
                return SearchIndexByIteration(lowIndex, highIndex, item, ignoreIndex);
            }

            // Binary search over the positions without the ignored one: position p stands for
            // index p, or p + 1 from the ignored index on.
            int skip = ignoreIndex is int i && i >= lowIndex && i <= highIndex ? i : -1;
            int low = lowIndex;
            int high = skip == -1 ? highIndex : highIndex - 1;
            int found = -1;

            while (low <= high)
            {
                int middle = low + (high - low) / 2;
                int index = skip != -1 && middle >= skip ? middle + 1 : middle;
                if (item.CompareTo(this[index]) < 0)
                {
                    found = index;
                    high = middle - 1;
                }
                else
                {
                    low = middle + 1;
                }
            }

            return found == -1 ? Count : found;
        }
    }
}

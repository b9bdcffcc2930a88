/*
 * Stores one text change's start, replaced count and inserted count, and derives the net length
 * change, whether text grew, and whether a single newline was removed.
 */
using Android.Text;

namespace Diarium
{
	sealed class TextChangedEvent
	{
		public int start, before, count;

		public int diff;
		public bool isAddingCharacters;

		public bool removedNewline;

		public TextChangedEvent(Java.Lang.ICharSequence s, int start, int before, int count)
		{
			this.start = start;
			this.before = before;
			this.count = count;

			// Example: replacing 3 characters with 1 gives diff -2.
			diff = count - before;

			isAddingCharacters = count > before;
			removedNewline = before == 1 && count == 0 && s.CharAt(start) == '\n';
		}
	}
}

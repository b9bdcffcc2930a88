/*
 * Location suggestion ordered by Index; CompareTo subtracts indices, so 2 against 5 gives -3.
 */
namespace Diarium
{
	internal sealed class LocationSuggestion : System.IComparable<LocationSuggestion>
	{
		public int Index { get; set; }
		public string Text { get; set; }
		public EntryLocation Position { get; set; }

		public int CompareTo(LocationSuggestion other) => Index - other.Index;
	}
}

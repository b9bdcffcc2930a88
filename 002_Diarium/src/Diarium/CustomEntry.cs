/*
 * Plain data shapes kept whole by the linker: a latitude/longitude pair, a byte payload keyed by a
 * diary entry's DateTime, and a heading with its text.
 */
using System;
using SQLite;

namespace Diarium
{
	[PreserveAttribute(AllMembers = true)]
	internal sealed class EntryLocation
	{
		public float Latitude { get; set; }
		public float Longitude { get; set; }
	}

	[PreserveAttribute(AllMembers = true)]
	internal sealed class CustomEntry
	{
		public DateTime DiaryEntryId { get; set; }
		public byte[] Data { get; set; }
	}

	[PreserveAttribute(AllMembers = true)]
	internal sealed class HeadingText
	{
		public string Heading { get; set; }
		public string Text { get; set; }
	}
}

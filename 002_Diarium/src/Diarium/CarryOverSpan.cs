/*
 * Holds a character style together with its start and end offsets, as a small value type.
 */
using Android.Text.Style;
using Android.Text;
using Android.Widget;
using System;
using IOPath = System.IO.Path;
namespace Diarium
{
	internal struct CarryOverSpan
	{
		public CharacterStyle? Span { get; set; }
		public int Start { get; set; }
		public int End { get; set; }
	}
}

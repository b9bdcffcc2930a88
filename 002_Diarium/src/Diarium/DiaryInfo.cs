/*
 * Immutable pair of a property label and its value, both set once through the constructor.
 */
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using MeltaRo;

namespace Diarium
{
	internal readonly struct DiaryInfo
	{
		public DiaryInfo(string p, string v)
		{
			Property = p;
			Value = v;
		}

		public string Property { get; }
		public string Value { get; }
	}
}

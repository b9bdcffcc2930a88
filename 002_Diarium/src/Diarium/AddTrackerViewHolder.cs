/*
 * Holds one add-tracker row. It looks up its two text views once at construction and, on each
 * bind, writes the tag's formatted relation value and its occurrence count into them.
 */
using Android.Views;
using Android.Widget;
using MeltaRo;

namespace Diarium;

internal sealed class AddTrackerViewHolder : ClickableViewHolder
{
	private readonly TextView tagText;
	private readonly TextView occurrencesText;

	public AddTrackerViewHolder(View itemView, RecyclerViewClickListener listener) : base(itemView, listener, true)
	{
		tagText = itemView.FindViewById<TextView>(Resource.Id.text);
		occurrencesText = itemView.FindViewById<TextView>(Resource.Id.secondary);
	}

	public void UpdateValues(DiaryTag tag)
	{
		tagText.Text = tag.RelationValueFormatted;
		occurrencesText.Text = tag.Occurrences.ToString();
	}
}

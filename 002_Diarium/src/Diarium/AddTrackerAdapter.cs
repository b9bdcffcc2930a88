/*
 * Feeds a list of DiaryTag items to a RecyclerView. Each row is inflated from the add-tracker
 * button layout into an AddTrackerViewHolder that shares one click listener, and binding fills the
 * row from the tag at its position.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MeltaRo;

namespace Diarium;

internal sealed class AddTrackerAdapter : RecyclerView.Adapter
{
	/// <summary>
	/// Kept by reference, so ItemCount and binding read the caller's list as it is at that moment.
	/// </summary>
	private readonly IList<DiaryTag> items;
	private readonly RecyclerViewClickListener listener;

	public AddTrackerAdapter(IList<DiaryTag> items, RecyclerViewClickListener listener)
	{
		this.items = items;
		this.listener = listener;
	}

	public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
	{
		return new AddTrackerViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_add_tracker_button, parent, false), listener);
	}

	public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
	{
		(holder as AddTrackerViewHolder).UpdateValues(items[position]);
	}

	public override int ItemCount => items.Count;
}

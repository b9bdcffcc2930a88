/*
 * Builds the search filter dialog, which edits the SearchFilter of the SearchFragment currently
 * shown in MainActivity. Every chip, checkbox and tag-row tap writes to that filter object at
 * once, and the OK button only asks the search fragment to show results again. TagSpinnerAdapter
 * draws each tag row and takes each checkbox's state from the same filter, so the list reflects
 * the filter's current tag selection.
 */
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Chip;
using Google.Android.Material.Dialog;
using MeltaRo;

namespace Diarium;

sealed class FilterDialog : DialogFragment
{
	public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle? savedInstanceState)
	{
		// Needs MainActivity showing a SearchFragment; otherwise the fragment dismisses itself and
		// returns a plain base dialog.
		if (Activity is not MainActivity { CurrentFragment: SearchFragment searchFragment })
		{
			DismissAllowingStateLoss();
			return base.OnCreateDialog(savedInstanceState);
		}

		var filter = searchFragment.SearchFilter!;

		var view = LayoutInflater.From(Activity)!.Inflate(Resource.Layout.filter_menu, null)!;

		var tagsFilterList = view.FindViewById<ListView>(Resource.Id.tagsFilterList)!;
		var andOpCb = view.FindViewById<CheckBox>(Resource.Id.andOpCb)!;

		var chipGroup = view.FindViewById<ChipGroup>(Resource.Id.ratingFilterSwitches)!;

		// Rating slot 0 stands for entries with no rating, and slots 1 to 5 match the star counts
		// shown.
		AddChip(chipGroup, Localized.L(Resource.String.nullRating), filter.Rating[0], c => filter.Rating[0] = c);
		AddChip(chipGroup, "★☆☆☆☆", filter.Rating[1], c => filter.Rating[1] = c);
		AddChip(chipGroup, "★★☆☆☆", filter.Rating[2], c => filter.Rating[2] = c);
		AddChip(chipGroup, "★★★☆☆", filter.Rating[3], c => filter.Rating[3] = c);
		AddChip(chipGroup, "★★★★☆", filter.Rating[4], c => filter.Rating[4] = c);
		AddChip(chipGroup, "★★★★★", filter.Rating[5], c => filter.Rating[5] = c);

		AddChip(chipGroup, Localized.L(Resource.String.hasLoc), filter.HasLoc, c => filter.HasLoc = c);
		AddChip(chipGroup, Localized.L(Resource.String.hasNoLoc), filter.HasNoLoc, c => filter.HasNoLoc = c);

		AddChip(chipGroup, Localized.L(Resource.String.hasNoTags), filter.HasNoTags, c =>
		{
			filter.HasNoTags = c;
			// Choosing "no tags" greys out and disables the tag list and the AND checkbox; the two
			// lines below set the same initial state when the dialog opens.
			tagsFilterList.Enabled = andOpCb.Enabled = !c;
			tagsFilterList.Alpha = c ? 0.5f : 1;
		});
		tagsFilterList.Enabled = andOpCb.Enabled = !filter.HasNoTags;
		tagsFilterList.Alpha = filter.HasNoTags ? 0.5f : 1;

		var tags = DatabaseHelper.GetAllTagsAlphabetically();
		tagsFilterList.ItemClick += (_, e) =>
		{
			// The tag is taken from the same list that feeds the adapter, so the click position
			// and the row match.
			var tag = tags[e.Position];
			var cb = e.View.FindViewById<CheckBox>(Resource.Id.checkbox)!;
			cb.Checked = !cb.Checked;

			if (cb.Checked) filter.TagFilter.Add(tag.DiaryTagId);
			else filter.TagFilter.Remove(tag.DiaryTagId);
		};
		tagsFilterList.Adapter = new TagSpinnerAdapter(Activity, filter, tags.ToArray());
		// The list and its header are hidden together when no tags exist.
		tagsFilterList.Visibility = view.FindViewById(Resource.Id.tagsFilterListHeader)!.Visibility = Tools.SetVisible(tags.Count > 0);

		andOpCb.Checked = filter.TagFilterAndOperator;
		andOpCb.CheckedChange += (_, e) => filter.TagFilterAndOperator = e.IsChecked;

		return new MaterialAlertDialogBuilder(Activity)
			.SetView(view)
			.SetTitle(Resource.String.filterMenu)!
			.SetPositiveButton(Resource.String.ok, (_, _) => searchFragment.ShowSearchResults())!
			.Create()!;
	}

	/// <summary>
	/// Creates a chip with the given title and state; the handler receives the chip's state after
	/// the click has toggled it.
	/// </summary>
	static void AddChip(ChipGroup chipGroup, string title, bool isChecked, Action<bool> clickHandler)
	{
		var chip = new Chip(chipGroup.Context)
		{
			Text = title,
			Checked = isChecked
		};

		chip.Click += (_, _) => clickHandler(chip.Checked);
		chipGroup.AddView(chip);
	}
}

/// <summary>
/// Shows each tag as a checkbox row with its type icon.
/// </summary>
sealed class TagSpinnerAdapter : ArrayAdapter<DiaryTag>
{
	readonly SearchFilter filter;

	public TagSpinnerAdapter(Android.Content.Context context, SearchFilter filter, DiaryTag[] tags) : base(context, Resource.Layout.tags_list_item, Resource.Id.checkbox, tags)
	{
		this.filter = filter;
	}

	public override Android.Views.View GetView(int position, Android.Views.View? convertView, Android.Views.ViewGroup parent)
	{
		var tag = GetItem(position)!;
		var view = base.GetView(position, convertView, parent)!;

		var cb = view.FindViewById<CheckBox>(Resource.Id.checkbox)!;
		cb.Text = tag.Value;
		// The checked state is set again on every GetView call, so recycled row views show the
		// current filter state rather than the row last drawn into them.
		cb.Checked = filter.TagFilter.Contains(tag.DiaryTagId);

		var drawable = view.Context!.GetDrawable(tag.TypeIcon)!;
		int size = Tools.DpToPxRounded(20);
		// The icon is sized to 20 dp in pixels before it is placed to the left of the checkbox
		// text.
		drawable.SetBounds(0, 0, size, size);
		cb.SetCompoundDrawables(drawable, null, null, null);

		return view;
	}
}

/*
 * Runs a debounced journal search: each edit or editor action restarts a 500 ms Delayer, which
 * then calls ShowSearchResults. That method queries DatabaseHelper.SearchEntries with the field
 * text and SearchFilter, shows the no-results label when nothing matches, and passes the dates to
 * the TimelineListAdapter. The search also runs again on every resume. A toolbar menu item opens
 * the filter dialog, and its icon shows whether the filter is active.
 */
using System;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Google.Android.Material.AppBar;
using Google.Android.Material.TextField;
using MeltaRo;

namespace Diarium;

sealed class SearchFragment : Fragment, EntryListHost
{
	Delayer searchWithDelay;
	RecyclerView resultList;
	Android.Widget.TextView noResults;
	TextInputEditText searchField;
	Android.Views.IMenuItem filterMenuItem;
	/// <summary>
	/// Filter state kept for the fragment's lifetime and passed to each search; its IsActive picks
	/// the toolbar icon.
	/// </summary>
	public SearchFilter SearchFilter = new SearchFilter();

	public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
	{
		var view = inflater.Inflate(Resource.Layout.fragment_search, container, false);

		var searchBar = view.FindViewById<MaterialToolbar>(Resource.Id.topAppBar);
		searchBar.NavigationClick += (_, _) => Activity!.FindViewById<AndroidX.DrawerLayout.Widget.DrawerLayout>(Resource.Id.drawer_layout)!.Open();
		searchBar.MenuItemClick += (_, _) => Tools.ShowAllowStateLoss(new FilterDialog(), ChildFragmentManager, "filter");
		filterMenuItem = searchBar.Menu!.FindItem(Resource.Id.action_filter);

		searchField = view.FindViewById<TextInputEditText>(Resource.Id.searchField)!;
		var inputLayout = view.FindViewById<TextInputLayout>(Resource.Id.input)!;
		inputLayout.SetEndIconOnClickListener(new MeltaRo.OnClickListener(() =>
		{
			searchField.Text = "";
			Tools.FocusTextView(searchField);
		}));
		// Both handlers restart the delay, so the search runs once after typing pauses rather than
		// on every keystroke.
		searchField.EditorAction += delegate { searchWithDelay.ResetAndTick(); Tools.HideKeyboard(searchField); };
		searchField.TextChanged += delegate { searchWithDelay.ResetAndTick(); };
		Tools.FocusTextView(searchField);

		noResults = view.FindViewById<Android.Widget.TextView>(Resource.Id.noResults)!;
		noResults.Text = Localized.L(Resource.String.NoResultsFound);

		resultList = view.FindViewById<RecyclerView>(Resource.Id.result!)!;
		resultList.HasFixedSize = true;
		resultList.SetAdapter(new TimelineListAdapter(Glide.With(this), false));
		resultList.AddItemDecoration(new TimelineItemDecoration(Activity!));

		// Assigned after the handlers that use it are attached; they read it only when they fire.
		searchWithDelay = new(500, ShowSearchResults, true);

		// disable left/right clipping and add bottom padding (thanks to flex spacer)
		Tools.SetWindowInsetsListener(resultList, (v, insets) =>
		{
			v.SetPadding(insets.Left, 0, insets.Right, insets.Bottom);
			searchBar.SetPadding(insets.Left, 0, insets.Right, 0);
		});
		// add padding when keyboard is shown
		(resultList.Parent as Android.Views.View)!.SetOnApplyWindowInsetsListener(new KeyboardPaddingListener(null));

		return view;
	}

	public override void OnDestroyView()
	{
		// Detaching the adapter when the view is destroyed lets the pattern checks below skip
		// updates while no view exists.
		resultList.SetAdapter(null);
		base.OnDestroyView();
	}

	public override void OnResume()
	{
		base.OnResume();
		// Re-running the search on resume picks up entries changed while the fragment was hidden.
		ShowSearchResults();
	}

	public void ShowSearchResults()
	{
		filterMenuItem.SetIcon(SearchFilter.IsActive ? Resource.Drawable.ic_filter : Resource.Drawable.ic_filter_empty);

		var dates = DatabaseHelper.SearchEntries(searchField.Text!, SearchFilter);
		noResults.Visibility = Tools.SetVisible(dates.Count == 0);
		if (resultList.GetAdapter() is TimelineListAdapter listAdapter)
			listAdapter.UpdateData(dates);
	}

	/// <summary>
	/// Refreshes a single date in the list without re-running the search; nothing happens while the
	/// adapter is detached.
	/// </summary>
	public void UpdateDate(DateTime date)
	{
		if (resultList.GetAdapter() is TimelineListAdapter listAdapter)
			listAdapter.UpdateDate(date);
	}
}

/*
 * Lists the journal's tags in four tabs, each tab covering a fixed set of tag kinds, with a tap
 * opening the tag's entries and a long tap offering rename or delete. OnCreateView builds the
 * toolbar, list and tabs, and restores the selected tab from the saved state. Each resume and each
 * tab switch calls ReloadTab. ReloadTab reads the tags of the selected tab's kinds from the
 * database and puts them into a new adapter that reports clicks back to this fragment. The click
 * handlers index into the same tags list the adapter was given.
 */
using Google.Android.Material.AppBar;
using Google.Android.Material.Tabs;
using MeltaRo;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Diarium;

/// <summary>
/// The tag overview of the main screen: a tab each for tags, people, activities and trackers, each
/// listing its tags with how often they are used. A tap lists the entries with the tag; a long tap
/// offers to rename and recolour it (EditTagDialog) or to delete it.
/// </summary>
sealed class TagOverviewFragment : Fragment, RecyclerViewClickListener2
{
    /// <summary>The kinds of each tab.</summary>
    static readonly (int Title, DiaryTagType[] Types)[] Tabs =
    [
        (Resource.String.tags, [DiaryTagType.Tag]),
        (Resource.String.People, [DiaryTagType.Person]),
        (Resource.String.passive_activities, [DiaryTagType.Passive]),
        (Resource.String.trackers, [DiaryTagType.TrackBool, DiaryTagType.TrackNumber, DiaryTagType.TrackText, DiaryTagType.Rating, DiaryTagType.Emoji]),
    ];

    /// <summary>
    /// Bundle key under which the selected tab index survives the fragment being recreated.
    /// </summary>
    const string TabKey = "tab";

    TabLayout tabLayout;
    RecyclerView list;
    TextView noResults;
    /// <summary>
    /// The tags the current adapter shows; click positions index into this list, so ReloadTab
    /// replaces it together with the adapter.
    /// </summary>
    List<DiaryTag> tags = [];

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_tag_overview, container, false);

        var toolbar = view.FindViewById<MaterialToolbar>(Resource.Id.toolbar);
        toolbar.NavigationClick += (_, _) => (Activity as MainActivity)?.OpenDrawer();
        toolbar.Title = Localized.L(Resource.String.tags);

        noResults = view.FindViewById<TextView>(Resource.Id.noResults);
        noResults.Text = Localized.L(Resource.String.no_tags);

        list = view.FindViewById<RecyclerView>(Resource.Id.resultList);
        list.SetLayoutManager(new LinearLayoutManager(Context));

        tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
        int selected = savedInstanceState?.GetInt(TabKey) ?? 0;
        for (int i = 0; i < Tabs.Length; i++)
            tabLayout.AddTab(tabLayout.NewTab().SetText(Tabs[i].Title), i == selected);
        tabLayout.TabSelected += (_, _) => ReloadTab();

        return view;
    }

    public override void OnResume()
    {
        base.OnResume();
        ReloadTab();
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
        base.OnSaveInstanceState(outState);
        if (tabLayout != null)
            outState.PutInt(TabKey, Math.Max(0, tabLayout.SelectedTabPosition));
    }

    public override void OnDestroyView()
    {
        // Detaches the adapter, which holds this fragment as its listener, from the list whose
        // view is going away.
        list?.SetAdapter(null);
        base.OnDestroyView();
    }

    /// <summary>
    /// Reads the tags of the shown tab again (after a tag was renamed, recoloured or deleted).
    /// </summary>
    public void ReloadTab()
    {
        // Before OnCreateView has run there is nothing to fill.
        if (tabLayout == null || list == null)
            return;

        // Clamp turns a position of -1 into the first tab.
        int tab = Math.Clamp(tabLayout.SelectedTabPosition, 0, Tabs.Length - 1);
        tags = DatabaseHelper.GetAllTags(Tabs[tab].Types);
        list.SetAdapter(new TagOverviewAdapter(tags, this));
        noResults.Visibility = (tags.Count == 0).SetVisible();
    }

    public void OnItemClick(RecyclerView.ViewHolder viewHolder, int position)
    {
        // Ignores positions outside the loaded tags, such as -1 for an item that is no longer
        // bound.
        if (position < 0 || position >= tags.Count)
            return;
        StartActivity(new Intent(Context, typeof(TagDetailActivity)).PutExtra("tag", tags[position].DiaryTagId));
    }

    public void OnLongItemClick(RecyclerView.ViewHolder viewHolder, int position)
    {
        if (position < 0 || position >= tags.Count)
            return;
        DiaryTag tag = tags[position];

        var popup = new AndroidX.AppCompat.Widget.PopupMenu(Context, viewHolder.ItemView);
        // Item ids 1 and 2 tell the actions apart below; any id other than 1 goes to delete.
        popup.Menu.Add(0, 1, 0, Resource.String.rename_tag);
        popup.Menu.Add(0, 2, 1, Resource.String.delete);
        popup.MenuItemClick += (_, e) =>
        {
            if (e.Item.ItemId == 1)
                Tools.ShowAllowStateLoss(EditTagDialog.NewInstance(tag), ChildFragmentManager, "edit_tag");
            else
                Helper.ConfirmDelete(tag.Value, () =>
                {
                    // Reloading afterwards keeps the tags list and the new adapter in step without
                    // the deleted tag.
                    DatabaseHelper.DeleteTag(tag);
                    ReloadTab();
                });
        };
        popup.Show();
    }
}

/*
 * Shows diary attachments as a grid of squares, filtered by a row of media type chips, and opens
 * the owning entry when one is tapped. The fragment queries the database for the checked chip's
 * type and hands the resulting list to an AttachmentsGridAdapter. It keeps the same list so a
 * tapped position maps back to its entry. The grid reloads on every resume and on each chip
 * change, and the column count follows the screen width in dp.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Google.Android.Material.Chip;
using MeltaRo;
using static MeltaRo.Tools;

namespace Diarium;

internal sealed class AttachmentsFragment : Fragment, RecyclerViewClickListener
{
    /// <summary>
    /// This is the same list instance the adapter shows, so positions from clicks index it
    /// directly.
    /// </summary>
    List<DiaryAttachment> allMedia;

    RecyclerView resultList;
    TextView noResults;
    ChipGroup chipGroup;
    int spanCount;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var v = inflater.Inflate(Resource.Layout.activity_attachmentoverview, container, false);

        // One column per 160 dp of screen width, rounded down; a 411 dp wide screen gives 2
        // columns.
        spanCount = Resources.Configuration.ScreenWidthDp / AttachmentHolder.ItemWidth;

        noResults = v.FindViewById<TextView>(Resource.Id.noresult);
        noResults.Text = Localized.L(Resource.String.noresults);

        resultList = v.FindViewById<RecyclerView>(Resource.Id.resultList);
        resultList.HasFixedSize = true;
        resultList.SetLayoutManager(new GridLayoutManager(Activity, spanCount));
        // Stable ids come from the adapter's GetItemId, which derives them from each attachment's
        // media id.
        resultList.SetAdapter(new AttachmentsGridAdapter(Glide.With(this), this) { HasStableIds = true });
        SetMargins(resultList.LayoutParameters as RelativeLayout.LayoutParams, DpToPxRounded(-2));


        chipGroup = v.FindViewById<ChipGroup>(Resource.Id.chip_group);
        // Each chip's view id is the numeric MediaType value, which SetItems later reads back from
        // CheckedChipId as the filter.
        foreach (var c in DiaryMedia.AttachmentFilterTypes)
            chipGroup.AddView(new Chip(chipGroup.Context)
            {
                Id = (int)c,
                Text = DiaryMedia.NameForType(c)
            });
        // Starts on the All filter, so the first load in OnResume queries every type.
        chipGroup.Check((int)MediaType.All);
        chipGroup.CheckedChange += delegate { SetItems(); };

        resultList.SetWindowInsetsListener(delegate (View v, AndroidX.Core.Graphics.Insets insets)
       {
           // The list gets 48 dp of bottom padding on top of the system inset, while the chip
           // group takes only the inset itself.
           var b = DpToPxRounded(48);
           v.SetPadding(insets.Left, 0, insets.Right, insets.Bottom + b);
           chipGroup.SetPadding(insets.Left, 0, insets.Right, insets.Bottom);
       });

        return v;
    }

    public override void OnConfigurationChanged(Configuration newConfig)
    {
        base.OnConfigurationChanged(newConfig);

        // Recomputes the columns after a rotation or resize, and only touches the layout manager
        // when the count actually changes.
        var newSpanCount = newConfig.ScreenWidthDp / AttachmentHolder.ItemWidth;
        if (newSpanCount != spanCount)
            ((GridLayoutManager)resultList.GetLayoutManager()).SpanCount = spanCount = newSpanCount;
    }

    public override void OnResume()
    {
        base.OnResume();
        SetItems();
    }


    void SetItems()
    {
        // Runs on the UI thread and replaces both the kept list and the adapter's data in one
        // step, so click positions stay in line with the shown items.
        allMedia = DatabaseHelper.GetMediaForOverview((MediaType)chipGroup.CheckedChipId);
        ((AttachmentsGridAdapter)resultList.GetAdapter()).UpdateData(allMedia);
        noResults.Visibility = SetVisible(allMedia.Count == 0);
    }

    public override void OnDestroyView()
    {
        // Detaching the adapter when the view goes away lets the RecyclerView release its holders
        // before the fragment view is dropped.
        resultList.SetAdapter(null);
        base.OnDestroyView();
    }

    public void OnItemClick(RecyclerView.ViewHolder viewHolder, int position) => StartActivity(DetailsActivity.GetIntent(allMedia[position].DiaryEntryId));
}

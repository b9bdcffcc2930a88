using System.Collections.Generic;
using System.Linq;
using AndroidX.ViewPager2.Adapter;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Android.OS;
using MeltaRo;

namespace Diarium;

/// <summary>
/// Sets up viewpager with fragments
/// </summary>
sealed class MediaPagerAdapter(MediaActivity activity, List<DiaryMedia> media) : FragmentStateAdapter(activity)
{
    /// <summary>
    /// used data collection
    /// </summary>
    private List<DiaryMedia> items = media;

    /// <summary>
    /// Return id of media item at given position
    /// </summary>
    public override long GetItemId(int position)
    {
        // Ids, not positions, identify pages, so the state adapter can match saved fragments to
        // items after the list changes.
        return items[position].Id;
    }

    /// <summary>
    /// Return true if current data collection contains item with given id
    /// </summary>
    public override bool ContainsItem(long itemId)
    {
        // Used by the state adapter to decide whether a kept fragment still belongs to an item in
        // the list.
        return items.Any(x => x.Id == itemId);
    }

    /// <summary>
    /// Number of items in data collection
    /// </summary>
    public override int ItemCount => items.Count;

    /// <summary>
    /// Display media fragment
    /// </summary>
    public override Fragment CreateFragment(int position)
    {
        DiaryMedia media = items[position];
        Fragment fragment;
        
        // show icon only
        if (!media.IsPlayable)
        {
            // Non-playable media with a thumbnail gets an image page; without one, only the source
            // icon.
            if (!media.HasThumbnail)
                fragment = new FileMediaFragment();
                
            // show preview only
            else
                fragment = new ImageMediaFragment();
        }
        // use player
        else
            fragment = new AudioVideoMediaFragment();
        
        // Only the id is passed, so the fragment can be recreated from its arguments alone.
        fragment.Arguments = new Bundle(1).WithLong("id", media.Id);
        return fragment;
    }
}

/*
 * Feeds a ViewPager2 with one page per map pin: the adapter either shows a single pin or walks a
 * cluster of pins, and each page fragment displays the preview image of the first diary entry
 * behind its pin.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Adapter;
using AndroidX.ViewPager2.Widget;
using Bumptech.Glide;
using MeltaRo;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace Diarium
{
    internal class PinPagerFragment : Fragment
    {
	    public MapEntryWrapper MapEntryWrapper
	    {
		    get;  
		    set;
	    }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			ImageView image = new ImageView(Activity);
			// A null wrapper, an empty entry list or an entry without a preview leaves a blank
			// ImageView.
			DiaryEntry entry = MapEntryWrapper?.Entries.FirstOrDefault();
			if (entry?.HasPreviewPic == true)
			{
				image.SetScaleType(ImageView.ScaleType.CenterCrop);
				Glide.With(this).AsBitmapOrGif(entry.FirstImageMedia).Into(image);
			}

			return image;
		}
	}

	class PinPagerAdapter : FragmentStateAdapter
	{
		private readonly MapEntryWrapper mActivePic;
		private readonly System.Collections.Generic.IEnumerable<MapEntryWrapper> mCluster;

		public PinPagerAdapter(Fragment fragment, MapEntryWrapper activePic) : base(fragment)
		{
			mActivePic = activePic;
		}

		public PinPagerAdapter(Fragment fragment, System.Collections.Generic.IEnumerable<MapEntryWrapper> enumerable) : base(fragment)
		{
			mCluster = enumerable;
		}

		/// <summary>
		/// A cluster yields one page per pin; the single-pin constructor leaves mCluster null,
		/// which gives exactly one page.
		/// </summary>
		public override int ItemCount => mCluster?.Count() ?? 1;

		public override Fragment CreateFragment(int position)
		{
			return new PinPagerFragment
			{
				MapEntryWrapper = GetWrapper(position)
			};
		}

		public MapEntryWrapper GetWrapper(int position)
		{
			// ElementAt enumerates the cluster anew on each call; without a cluster the active pin
			// is returned for every position.
			return mCluster?.ElementAt(position) ?? mActivePic;
		}
	}
}

/*
 * Shows the entries for one tag, found by the "tag" long extra, in a list that is refilled on
 * every resume. If the tag cannot be found the activity closes at once. Tapping a day opens
 * DetailsActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Bumptech.Glide;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Diarium
{
  [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
  public class TagDetailActivity : FragmentActivity, IOnDayClickListener
  {
    private DiaryTag tag;
    private RecyclerView resultList;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      SetContentView(Resource.Layout.tagdetail);
      SetActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));

      ActionBar.SetDisplayHomeAsUpEnabled(true);

      tag = DatabaseHelper.FindTag(Intent.GetLongExtra("tag", 0));
      if (tag == null)
      {
        // Finishing inside OnCreate means Android never calls OnResume, so the unset resultList is
        // never used.
        Finish();
        return;
      }
      ActionBar.Title = tag.Value;

      resultList = FindViewById<RecyclerView>(Resource.Id.resultList);
      // Tells RecyclerView that adapter changes do not alter the list's own size, so it can skip
      // relaying out the list itself.
      resultList.HasFixedSize = true;
    }

    protected override void OnResume()
    {
      base.OnResume();

      // Querying again on each resume picks up changes made while another activity was in front.
      resultList.SetAdapter(new SearchResultListAdapter(DatabaseHelper.GetEntriesByTag(tag), Glide.With(this), this));
    }

    public void OnDayClick(long millis)
    {
      StartActivity(new Android.Content.Intent(this, typeof(DetailsActivity)).PutExtra("date", millis));
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      if (item.ItemId == Android.Resource.Id.Home)
      {
        OnBackPressed();
      }

      return base.OnOptionsItemSelected(item);
    }

  }
}

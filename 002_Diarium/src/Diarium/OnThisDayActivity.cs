/*
 * Lists the diary entries that DatabaseHelper.GetOnThisDayEntries returns for the date passed in
 * the intent, with that date in the title. The list is reloaded on every resume, and tapping a day
 * opens DetailsActivity for it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Support.V4.App;
using Bumptech.Glide;
using MeltaRo;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Diarium
{
  [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
  public class OnThisDayActivity : FragmentActivity, IOnDayClickListener
  {
    private RecyclerView resultList;
    private TextView noResults;
    private System.DateTime date;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      SetContentView(Resource.Layout.onthisday);

      // The extra is read as DateTime ticks; if it is missing the value is 0, which is
      // DateTime.MinValue.
      date = new System.DateTime(Intent.GetLongExtra("date", 0));

      SetActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
      ActionBar.SetDisplayHomeAsUpEnabled(true);

      noResults = FindViewById<TextView>(Resource.Id.noResults);
      resultList = FindViewById<RecyclerView>(Resource.Id.resultList);
      // The "M" pattern formats only the month and day, without the year.
      ActionBar.Title = App.GetString(Resource.String.lbl_on_this_day) + ": " + date.ToString("M");
    }

    protected override void OnResume()
    {
      base.OnResume();
      // An empty adapter is set first so the old results are gone while the query runs.
      resultList.SetAdapter(new SearchResultListAdapter(new List<DateGroup>(), Glide.With(this), this));

      noResults.Visibility = ViewStates.Gone;
      var entries = Helper.ToDateGroupList(DatabaseHelper.GetOnThisDayEntries(date));
      // noResults is shown only when the query returned no groups.
      noResults.Visibility = Tools.SetVisible(entries.Count == 0);

      resultList.SetAdapter(new SearchResultListAdapter(entries, Glide.With(this), this));
    }

    public void OnDayClick(long millis)
    {
      // Passes the clicked day, in milliseconds as the list reports it, as the "date" extra.
      StartActivity(new Intent(this, typeof(DetailsActivity)).PutExtra("date", millis));
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      if(item.ItemId == Android.Resource.Id.Home)
      {
        // The toolbar's up arrow acts like the back button, and the base call still runs
        // afterwards.
        OnBackPressed();
      }

      return base.OnOptionsItemSelected(item);
    }
  }
}

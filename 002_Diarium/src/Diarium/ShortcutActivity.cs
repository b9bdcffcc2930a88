/*
 * Turns a launcher shortcut action into the matching screen. "newEntry" opens details for the
 * current time, "onthisday" opens the on-this-day list for today, and "today" opens details for
 * the date GetNextDate returns when starting from tomorrow. An unknown action throws. NoHistory
 * keeps the activity off the back stack.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using System;

namespace Diarium {
    [Activity(Name = "zenvafen.Diarium.ShortcutActivity", NoHistory = true)]
    internal sealed class ShortcutActivity : AppCompatActivity {
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            Context context = this;
            Intent intent = Intent.Action switch {
                "newEntry" => DetailsActivity.GetIntent(DateTime.Now, false, null),
                "onthisday" => EntryListActivity.GetOnThisDayIntent(this, DateTime.Today),
                "today" => DetailsActivity.GetIntent(DatabaseHelper.GetNextDate(DateTime.Today.AddDays(1), false), false, null),
                _ => throw new NotImplementedException("unknown action " + Intent.Action)
            };
            context.LaunchActivityIntent(intent);
        }
    }
}

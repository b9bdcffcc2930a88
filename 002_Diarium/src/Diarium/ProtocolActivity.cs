using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using MeltaRo;

namespace Diarium {
    /// <summary>
    /// The translucent theme and the unconditional Finish make this a pass-through that shows no UI
    /// of its own.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Translucent", Exported = true)]
    [IntentFilter(["android.intent.action.VIEW"], DataScheme = "diarium", DataHost = "view",
        Categories = ["android.intent.category.DEFAULT", "android.intent.category.BROWSABLE"])]
    internal sealed class ProtocolActivity : FragmentActivity {
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            DiaryEntry entry = Helper.GetEntryFromLink(Intent.DataString, out bool _);
            if (entry != null)
                StartActivity(DetailsActivity.GetIntent(entry.DiaryEntryId, false, null));

            Finish();
        }
    }
}

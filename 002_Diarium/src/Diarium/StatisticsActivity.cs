/*
 * Shows diary statistics as a list of centred text rows under a toolbar, with the window insets
 * applied to both the toolbar and the list. StatisticsAdapter loads the statistics once, when it
 * is constructed, so the figures reflect the moment the activity opened.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.AppBar;
using MeltaRo;
using System.Collections.Generic;
using static AndroidX.AppCompat.Widget.Toolbar;
using Graphics = Android.Graphics;

namespace Diarium {
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
    internal sealed class StatisticsActivity : AppCompatActivity {
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            EdgeToEdge.Enable(this);
            SetContentView(Resource.Layout.activity_statistics);

            MaterialToolbar toolbar = FindViewById<MaterialToolbar>(Resource.Id.toolbar);
            toolbar.NavigationClick += (_, _) => OnBackPressedDispatcher.OnBackPressed();

            ListView list = FindViewById<ListView>(Resource.Id.list);
            list.Adapter = new StatisticsAdapter();

            // The toolbar's inset listener also pads the list, which takes the bottom inset so the
            // last rows can scroll clear of the navigation bar.
            Tools.SetWindowInsetsListener(toolbar, (v, insets) => {
                v.SetPadding(insets.Left, 0, insets.Right, 0);
                list.SetPadding(insets.Left, 0, insets.Right, insets.Bottom);
            });
        }
    }

    internal sealed class StatisticsAdapter : BaseAdapter {
        List<DiaryInfo> stats = DatabaseHelper.GetStatistics();

        public override int Count => stats.Count;

        /// <summary>
        /// No item object is exposed: GetView reads stats directly, and the position doubles as the
        /// id.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent) {
            Google.Android.Material.TextView.MaterialTextView view = convertView as Google.Android.Material.TextView.MaterialTextView;
            // A new text view is built and styled only when there is no recycled one to reuse.
            if (view == null) {
                view = new Google.Android.Material.TextView.MaterialTextView(parent.Context)
                {
                    Gravity = GravityFlags.Center,
                    LayoutParameters = new ViewGroup.MarginLayoutParams(-1, -1)
                };
                view.SetTextAppearance(Resource.Style.TextAppearance_Material3_BodyMedium);
                view.SetPadding(16f.DpToPxRounded());
            }

            DiaryInfo info = stats[position];
            Android.Text.SpannableStringBuilder sb = new Android.Text.SpannableStringBuilder(info.Property + ": ");
            // Only the property name and its ": " are bold. The span covers just the text present
            // now and, being exclusive at both ends, does not spread over the value appended next.
            // For Property "Entries" and Value "42", the first 9 of the 11 characters are bold.
            sb.SetSpan(new Android.Text.Style.StyleSpan(Graphics.TypefaceStyle.Bold), 0, sb.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
            sb.Append(info.Value);

            view.TextFormatted = sb;
            return view;
        }
    }
}

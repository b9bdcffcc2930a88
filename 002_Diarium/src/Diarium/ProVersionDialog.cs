/*
 * Shows the bottom sheet that sells the Pro version. It either starts an in-app purchase for the
 * Play product, or falls back to a link plus a license-key field when the "gumroad" argument or
 * option is set. Show opens at most one sheet. Building the sheet starts LoadIapInfo, which
 * fetches product details and decides which mode the buy button and license panel take. OnClick
 * checks a typed key and closes the sheet once Settings reports the app as bought. The sheet also
 * closes when the billing helper raises DismissDialog.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.BillingClient.Api;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Button;
using Google.Android.Material.TextField;
using Google.Android.Material.TextView;
using Java.Lang;
using MeltaRo;
using static MeltaRo.GoogleBillingHelper;
using static MeltaRo.Localized;

namespace Diarium
{
    sealed class ProVersionDialog : BottomSheetDialogFragment, View.IOnClickListener
    {
        ProductDetails productDetails;
        MaterialButton buy_app_btn;
        MaterialTextView licenseHint;
        TextInputEditText licenseKeyText;

        /// <summary>
        /// Any open "proversion" sheet is dismissed first, so only one instance is showing. The
        /// link flag travels in the fragment arguments.
        /// </summary>
        public static void Show(bool isGumroadLink = false)
        {
            if (Tools.RunningActivity is not FragmentActivity activity) return;

            // Remove other version of this dialog
            (activity.SupportFragmentManager.FindFragmentByTag("proversion") as ProVersionDialog)?.Dismiss();

            // Create new dialog
            var args = new Bundle(1).WithBoolean("gumroad", isGumroadLink);
            var dialog = new ProVersionDialog { Arguments = args };
            Tools.ShowAllowStateLoss(dialog, activity.SupportFragmentManager, "proversion");
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = new BottomSheetDialog(Context);
            dialog.SetContentView(Resource.Layout.dialog_proversion);
            // Opens fully expanded and skips the collapsed state, so dragging down dismisses it
            // directly.
            dialog.Behavior.State = BottomSheetBehavior.StateExpanded;
            dialog.Behavior.SkipCollapsed = true;

            // Draw behind the bottom insets
            View contentScroller = dialog.FindViewById(Resource.Id.scroller);
            ViewCompat.SetOnApplyWindowInsetsListener(dialog.FindViewById(Resource.Id.bottomSheet),
                new WindowInsetsListener((v, insets) =>
                {
                    // The sheet keeps the side and top insets as padding, while the scroller takes
                    // the bottom inset. Content draws behind the navigation bar but can still
                    // scroll clear of it.
                    v.SetPadding(insets.Left, insets.Top, insets.Right, 0);
                    contentScroller.SetPadding(0, 0, 0, insets.Bottom);
                }, true));

            // And pad the buy button by keyboard height
            dialog.FindViewById(Resource.Id.licensePanel).SetOnApplyWindowInsetsListener(new KeyboardPaddingListener());

            Tools.FillProVersionPage([
                new (Resource.Drawable.ic_backup, Resource.String.proversion_reason1),
                new (Resource.Drawable.ic_sport, Resource.String.proversion_reason6),
                new (Resource.Drawable.ic_laptop, Resource.String.proversion_reason2),
                new (Resource.Drawable.skull_24px, Resource.String.proversion_reason3),
                new (Resource.Drawable.ic_calendar, Resource.String.proversion_reason4),
                new (Resource.Drawable.ic_camera, Resource.String.proversion_reason7),
                new (Resource.Drawable.ic_map, Resource.String.proversion_reason8),
                new (Resource.Drawable.ic_language, Resource.String.proversion_reason5),
            ], dialog.FindViewById<LinearLayout>(Resource.Id.proversionReasonContainer));

            licenseKeyText = dialog.FindViewById<TextInputEditText>(Resource.Id.license_key);
            buy_app_btn = dialog.FindViewById<MaterialButton>(Resource.Id.buy_app_btn);
            buy_app_btn.Click += async (_, _) =>
            {
                // Three cases. Loaded product details start a purchase, with the button disabled
                // until it finishes. Gumroad mode opens the product page. Otherwise the details
                // are loaded again.
                if (productDetails is not null)
                {
                    buy_app_btn.Enabled = false;
                    await GoogleBillingHelper.Instance.PurchaseIap(Activity, productDetails);
                    buy_app_btn.Enabled = true;
                }
                else if (ShowGumroadOption)
                {
                    GumroadHelper.Product.OpenPage();
                }
                else await LoadIapInfo(dialog);
            };

            licenseHint = dialog.FindViewById<MaterialTextView>(Resource.Id.license_hint);
            licenseHint.MovementMethod = LinkMovementMethod.Instance;
            // The hint text is followed by a space and a "purchase key" phrase; the span covers
            // only that phrase, from startPosition to the end.
            var sb = new SpannableStringBuilder(Tools.GetPlatformLicenseHint() + " ");
            int startPosition = sb.Length();
            sb.Append(L(Resource.String.purchase_key));
            sb.SetSpan(new URLSpan("https://www.app.example/faq?topic=pro_version"), startPosition, sb.Length(), SpanTypes.ExclusiveExclusive);
            licenseHint.TextFormatted = sb;

            try
            {
                // Not awaited, so the sheet returns at once. LoadIapInfo disables the buy button
                // before its first await.
                LoadIapInfo(dialog);
            }
            catch (ObjectDisposedException) { }
            return dialog;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Subscribed in OnCreate and removed in OnDestroy, so the billing helper can close
            // this sheet only while the fragment exists.
            DismissDialog += GoogleBillingHelper_DismissDialog;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            DismissDialog -= GoogleBillingHelper_DismissDialog;
        }

        void GoogleBillingHelper_DismissDialog(object sender, EventArgs e) => DismissAllowingStateLoss();

        /// <summary>
        /// In link mode nothing is queried and productDetails stays null. Otherwise the durable
        /// product is loaded and its price appended. For example, on Android with a price of "4.99"
        /// the label becomes the formatted purchase text, "*", then " (4.99)". When there is no
        /// price, only the text and "*" remain.
        /// </summary>
        async Task LoadIapInfo(BottomSheetDialog dialog)
        {
            buy_app_btn.Enabled = false;
            bool isGumroadLink = Arguments.GetBoolean("gumroad");
            productDetails = isGumroadLink ? null : await GoogleBillingHelper.Instance.LoadDurableIap();
            var purchaseText = string.Format(L(Resource.String.purchase_proversion), Tools.IsChromeOS ? "ChromeOS" : "Android") + "*";
            string price = productDetails?.GetOneTimePurchaseOfferDetails()?.FormattedPrice;
            if (price is not null)
                purchaseText += " (" + price + ")";

            buy_app_btn.Text = purchaseText;
            buy_app_btn.Enabled = true;

            // Using |= means link mode, once on, stays on. Link mode replaces the button label,
            // hides the hint and shows the license field. Both the end icon and the Enter key
            // route to OnClick.
            ShowGumroadOption |= isGumroadLink;
            if (ShowGumroadOption)
            {
                buy_app_btn.Text = L(Resource.String.purchase_on_gumroad);

                licenseHint.Visibility = ViewStates.Gone;
                TextInputLayout licenseLayout = dialog.FindViewById<TextInputLayout>(Resource.Id.licenseLayout);
                licenseLayout.Visibility = ViewStates.Visible;

                licenseLayout.SetEndIconOnClickListener(this);
                licenseKeyText.RequestFocus();
                licenseKeyText.EditorAction += (_, e) => { if (Tools.EnterClicked(e)) OnClick(null); };
            }
        }

        /// <summary>
        /// Also called with a null view from the Enter key. A progress dialog covers the check; the
        /// sheet closes only if the check left Settings.IsAppBought true, so a rejected key leaves
        /// it open.
        /// </summary>
        public async void OnClick(View v)
        {
            MyProgressDialog.Show(ChildFragmentManager, "Validating license…");

            await GumroadHelper.CheckLicense(licenseKeyText.Text);
            MyProgressDialog.DismissDialog();

            if (Settings.IsAppBought)
                DismissAllowingStateLoss();
        }
    }
}

/*
 * Asks for a WebDAV URL, username and password, prefilled with the last used values, and returns
 * the answer through tcs, which the caller sets before showing the dialog. Save completes it with
 * the entered credentials. Cancel, Help and any other dismissal complete it with null. Because
 * TrySetResult ignores later calls, whichever result arrives first wins.
 */
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using WebDavCredentials = Diarium.WebDavCredentials;

namespace MeltaRo;

sealed class WebDAVDialog : DialogFragment
{
    public System.Threading.Tasks.TaskCompletionSource<WebDavCredentials> tcs;

    public override void OnDismiss(Android.Content.IDialogInterface dialog)
    {
        // AlertDialog buttons run their handler before dismissing, so after Save or Cancel this
        // null is ignored. Help also closes the dialog and ends up here.
        tcs?.TrySetResult(null);
        base.OnDismiss(dialog);
    }

    public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
    {
        // A fragment recreated by the system has no tcs to answer, so it closes at once and
        // returns the default dialog.
        if (tcs == null)
        {
            DismissAllowingStateLoss();
            return base.OnCreateDialog(savedInstanceState);
        }

        var layout = new LinearLayout(Activity)
        {
            LayoutParameters = new ViewGroup.LayoutParams(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent),
            Orientation = Android.Widget.Orientation.Vertical
        };
        var padding = 24f.DpToPxRounded();
        layout.SetPadding(padding, 0, padding, 8f.DpToPxRounded());
        var urlLayout = new TextInputLayout(layout.Context) { Hint = "URL", EndIconMode = TextInputLayout.EndIconClearText };
        var usernameLayout = new TextInputLayout(layout.Context) { Hint = Localized.L("Username"), EndIconMode = TextInputLayout.EndIconClearText };
        var passwordLayout = new TextInputLayout(layout.Context) { Hint = Localized.L("Password"), EndIconMode = TextInputLayout.EndIconPasswordToggle };
        var urlBox = new TextInputEditText(urlLayout.Context) { Text = WebDAV.LastWebDAVUrl, InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationUri };
        var usernameBox = new TextInputEditText(usernameLayout.Context) { Text = WebDAV.LastWebDAVUserName, InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword, Typeface = Tools.CurrentTypeface };
        var passwordBox = new TextInputEditText(passwordLayout.Context) { Text = WebDAV.LastWebDAVPassword, InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword, Typeface = Tools.CurrentTypeface };
        var textboxLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
        // Each AddView receives its own copy of the params, so changing the shared margins
        // afterwards does not affect views already added.
        textboxLayoutParams.SetMargins(0, 8f.DpToPxRounded(), 0, 0);
        layout.AddView(urlLayout, new LinearLayout.LayoutParams(textboxLayoutParams));
        layout.AddView(usernameLayout, new LinearLayout.LayoutParams(textboxLayoutParams));
        layout.AddView(passwordLayout, new LinearLayout.LayoutParams(textboxLayoutParams));
        // The edit texts sit inside their input layouts with no extra margin.
        textboxLayoutParams.SetMargins(0, 0, 0, 0);
        urlLayout.AddView(urlBox, new LinearLayout.LayoutParams(textboxLayoutParams));
        usernameLayout.AddView(usernameBox, new LinearLayout.LayoutParams(textboxLayoutParams));
        passwordLayout.AddView(passwordBox, new LinearLayout.LayoutParams(textboxLayoutParams));

        // Not cancelable, so the buttons close it rather than back presses or outside taps.
        Cancelable = false;
        return new MaterialAlertDialogBuilder(Activity)
            .SetTitle("WebDAV")
            .SetView(layout)
            .SetNeutralButton(Localized.L("Help"), (_, _) => WebDAV.LaunchSyncFAQ())
            .SetNegativeButton(Resource.String.cancel, (_, _) => tcs.TrySetResult(null))
            .SetPositiveButton(Resource.String.save, (_, _) => tcs.TrySetResult(new WebDavCredentials()
            {
                URL = urlBox.Text,
                Username = usernameBox.Text,
                Password = passwordBox.Text
            }))
            .Create();
    }
}

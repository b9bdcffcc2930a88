/*
 * Shows a non-cancelable dialog with an indeterminate spinner, a message and an optional title.
 * The static Instance lets other code change the message or dismiss the dialog without holding a
 * reference. Show stores the message and title in the fragment arguments and commits at once.
 * SetMessage writes to both the arguments and the live text view, so a recreated dialog shows the
 * latest text.
 */
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using Google.Android.Material.ProgressIndicator;
using Google.Android.Material.TextField;
using Google.Android.Material.TextView;
using static Android.OS.Bundle;

namespace MeltaRo;

internal sealed class MyProgressDialog : DialogFragment
{
    public static MyProgressDialog Instance;
    TextView messageTextView;

    public static void Show(FragmentManager fragmentManager, string message, int title = -1)
    {
        Bundle args = new Bundle(2).WithString("message", message);

        // A title of -1 means no title; OnCreateDialog checks whether the key is present, not what
        // its value is.
        if (title != -1)
            args.PutInt("title", title);

        Instance = new MyProgressDialog() { Arguments = args };
        fragmentManager.BeginTransaction().Add(Instance, "progress").CommitNowAllowingStateLoss();
    }

    public override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // When Instance is null, as after DismissDialog, a restored fragment closes itself.
        // Otherwise the recreated fragment replaces the old reference, so later SetMessage and
        // DismissDialog calls reach the visible dialog.
        if (Instance == null)
            DismissAllowingStateLoss();
        else
            Instance = this;
    }

    public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
    {
        var progressBarLayout = new LinearLayout(Context)
        {
            Orientation = Android.Widget.Orientation.Horizontal,
            LayoutParameters = new ViewGroup.LayoutParams(-1, -2)
        };
        progressBarLayout.SetGravity(Android.Views.GravityFlags.CenterVertical);
        progressBarLayout.SetPadding(20f.DpToPxRounded());

        var progressBarParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);

        progressBarLayout.AddView(new CircularProgressIndicator(Context) { Indeterminate = true }, progressBarParams);
        progressBarLayout.AddView(messageTextView = new MaterialTextView(Context, null, Resource.Attribute.textAppearanceTitleMediumEmphasized)
        {
            Id = Android.Resource.Id.Text2,
            Text = Arguments.GetString("message", "")
        }, new LinearLayout.LayoutParams(0, -2, 1) { MarginStart = 20f.DpToPxRounded() });

        // Back presses and outside taps cannot close it; it stays until it is dismissed in code.
        Cancelable = false;
        var builder = new MaterialAlertDialogBuilder(Activity).SetView(progressBarLayout);

        if (Arguments.ContainsKey("title"))
            builder.SetTitle(Arguments.GetInt("title"));

        return builder.Create();
    }

    public static void DismissDialog()
    {
        Instance?.DismissAllowingStateLoss();
        Instance = null;
    }

    public static void SetMessage(string message) => Instance?.SetMessageImpl(message);

    void SetMessageImpl(string message)
    {
        Arguments.PutString("message", message);
        if (messageTextView != null)
            messageTextView.Text = message;
    }
}

/*
 * Asks for one line of text and hands the answer back as a Task. GetAsync builds the dialog with a
 * completion source, title and starting text, adds it synchronously and returns the task. OK or
 * Enter completes it with the typed text. Cancel or any other dismissal completes it with null.
 */
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;
using static MeltaRo.Localized;

namespace Diarium
{
    sealed class TextInputDialog : DialogFragment
    {
        /// <summary>
        /// Set only by GetAsync; the first TrySetResult wins and later calls are ignored.
        /// </summary>
        public TaskCompletionSource<string> tcs;
        public string title, text;

        public override void OnDismiss(Android.Content.IDialogInterface dialog)
        {
            // Completes with null on back or outside tap. After OK or Enter the task already holds
            // the text, so this has no effect.
            tcs?.TrySetResult(null);
            base.OnDismiss(dialog);
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Without a completion source, such as an instance the fragment manager recreated on
            // its own, nobody awaits a result. The dialog closes itself and returns a plain
            // dialog.
            if (tcs is null)
            {
                DismissAllowingStateLoss();
                return base.OnCreateDialog(savedInstanceState);
            }

            var view = new TextInputLayout(Context)
            {
                EndIconMode = TextInputLayout.EndIconClearText,
            };
            LinearLayout.LayoutParams layoutParams = new(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            // 24 dp side margins line the field up with the dialog's content, and 8 dp of top
            // padding separates it from the title.
            layoutParams.SetMargins(Tools.DpToPxRounded(24), 0, Tools.DpToPxRounded(24), 0);

            view.SetPadding(0, Tools.DpToPxRounded(8), 0, 0);

            var input = new TextInputEditText(view.Context)
            {
                Text = text,
                InputType = InputTypes.ClassText,
            };
            view.AddView(input, layoutParams);
            // Selecting all the starting text lets typing replace it outright.
            input.SelectAll();

            input.EditorAction += (_, ev) =>
            {
                if (Tools.EnterClicked(ev))
                {
                    tcs.TrySetResult(input.Text);
                    DismissAllowingStateLoss();
                }
            };
            input.FocusTextView();

            var dialog = new MaterialAlertDialogBuilder(Activity)
                .SetTitle(title)
                .SetView(view)
                .SetNegativeButton(Resource.String.cancel, (_, _) => tcs.TrySetResult(null))
                .SetPositiveButton(Resource.String.ok, (_, _) => tcs.TrySetResult(input.Text))
                .Create();
            return dialog;
        }

        public static Task<string> GetAsync(int titleId, string text)
        {
            // With no FragmentActivity running, the method returns null itself rather than a task,
            // so callers must check for it.
            if (Tools.RunningActivity is not FragmentActivity activity) return null;

            var tcs = new TaskCompletionSource<string>();
            var dialog = new TextInputDialog
            {
                tcs = tcs,
                title = L(titleId),
                text = text,
            };
            // CommitNow adds the fragment synchronously, so the dialog exists before the task is
            // returned.
            activity.SupportFragmentManager.BeginTransaction().Add(dialog, "text").CommitNow();
            return tcs.Task;
        }
    }
}

/*
 * Asks the sync question with three buttons and reports the choice once through a callback: 0 for
 * positive, 1 for negative, and 2 for neutral or when the dialog is destroyed without a choice.
 * When the system recreates it through the parameterless constructor, it has no content or
 * callback, so it dismisses itself instead of showing an empty dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;

namespace Diarium
{
    public class SyncDialog : AndroidX.Fragment.App.DialogFragment
    {
	    private bool recreated;
	    private Action<int> callback;
	    private string content;
	    private int positiveBtn;
	    private int negativeBtn;
	    private int neutralBtn;

	    public SyncDialog(string content, int positiveBtn, int negativeBtn, int neutralBtn, 
		    Action<int> callback)
	    {
		    this.callback = callback;
		    this.content = content;
		    this.positiveBtn = positiveBtn;
		    this.negativeBtn = negativeBtn;
		    this.neutralBtn = neutralBtn;

	    }

	    //parameterless constructor required for non-destroy configuration changes
	    public SyncDialog()
	    {
		    // Marks an instance rebuilt by the system, which SetupDialog dismisses and
		    // OnCreateDialog leaves at its default.
		    recreated = true;
	    }

	    public override void SetupDialog(Dialog dialog, int style)
	    {
		    base.SetupDialog(dialog, style);
		    if (recreated)
		    {
			    DismissAllowingStateLoss();
		    }
	    }

	    public override void OnDestroy()
	    {
			base.OnDestroy();
			//called only with user interaction because otherwise only on config changes

			InvokeCallback(2);
		}

	    public override Dialog OnCreateDialog(Bundle savedInstanceState)
	    {
		    if (recreated)
		    {
			    return base.OnCreateDialog(savedInstanceState);
		    }

		    // With cancel turned off, back presses and outside taps don't close it, so a button or
		    // destruction decides the result.
		    Cancelable = false;

		    return new MaterialAlertDialogBuilder(Activity)
			    .SetTitle(Resource.String.sync_question)
			    .SetMessage(content)
			    .SetPositiveButton(positiveBtn, (s, ev) => { InvokeCallback(0);})
			    .SetNegativeButton(negativeBtn, (s, ev) => { InvokeCallback(1);})
			    .SetNeutralButton(neutralBtn, (s, ev) => { InvokeCallback(2);})
			    .Create();
	    }

	    private void InvokeCallback(int result)
	    {
		    callback?.Invoke(result);
		    // Cleared after the first call, so a button press followed by OnDestroy reports only
		    // once.
		    callback = null;
	    }
    }
}

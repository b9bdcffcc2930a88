/*
 * Asks for the end-to-end encryption mode and password during a sync and hands the answer back
 * through a TaskCompletionSource. The caller fills tcs and mode before showing the dialog, then
 * awaits tcs. Continue completes it with the chosen mode and both password texts. Cancel or any
 * dismissal faults it with SyncUserCancelException. The password box appears only for the CBC-HMAC
 * mode, and the confirm box and warning only when that mode is being set up for the first time.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;

namespace Diarium
{
	sealed class E2EEPasswordDialog : DialogFragment
	{
		/// <summary>
		/// Must be set before showing; OnCreateDialog closes the dialog at once when it is null.
		/// </summary>
		public TaskCompletionSource<E2EEPasswordResult> tcs;
		/// <summary>
		/// Unknown means no mode is chosen yet, so the mode radio group is shown; any other value
		/// hides it and preselects the matching choice.
		/// </summary>
		public SyncEncryptionMode mode;

		public override void OnDismiss(IDialogInterface dialog)
		{
			// TrySetException does nothing if Continue already set a result, so a dismissal after
			// Continue doesn't turn it into a cancel.
			tcs?.TrySetException(new SyncUserCancelException());
			base.OnDismiss(dialog);
		}

		public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			// A fragment recreated by the system gets a fresh instance without these public
			// fields, so there is no caller to answer and the dialog closes itself.
			if (tcs == null)
			{
				DismissAllowingStateLoss();
				return base.OnCreateDialog(savedInstanceState);
			}
			var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.e2ee_password, null);
			var radioGroup = view.FindViewById<RadioGroup>(Resource.Id.radioGroupModes);
			var radioExternal = view.FindViewById<RadioButton>(Resource.Id.radioModeExternal);
			var radioCbcHmacSha256 = view.FindViewById<RadioButton>(Resource.Id.radioModeCBCHMAC);
			var pwBox = view.FindViewById<TextInputEditText>(Resource.Id.passwordBox);
			var confirmPwBox = view.FindViewById<TextInputEditText>(Resource.Id.confirmPasswordBox);
			var warningText = view.FindViewById<TextView>(Resource.Id.warning);
			radioExternal.TextFormatted = MyHtml.FromHtml("<strong>" + Localized.L(Resource.String.recommended) + ":</strong> " 
				+ Localized.L(Resource.String.e2ee_mode_external_desc), false, false);
			radioCbcHmacSha256.TextFormatted = MyHtml.FromHtml("<strong>" + Localized.L(Resource.String.legacy) + " (Beta):</strong> " 
				+ Localized.L(Resource.String.e2ee_mode_cbchmac_desc), false, false);
			// The handler is attached before Check below, so the initial selection already sets
			// which fields are visible.
			radioGroup.CheckedChange += (_, e) =>
			{
				bool isBeta = e.CheckedId == Resource.Id.radioModeCBCHMAC;
				bool isSetup = isBeta && mode == SyncEncryptionMode.Unknown; // setup only possible for beta mode for now
				pwBox.GetInputLayout().Visibility = isBeta.SetVisible();
				confirmPwBox.GetInputLayout().Visibility = warningText.Visibility = isSetup.SetVisible();
			};
			radioGroup.Check(mode == SyncEncryptionMode.CBCHMAC ? Resource.Id.radioModeCBCHMAC : Resource.Id.radioModeExternal);
			// With a known mode, only the password is asked for, so focus goes straight to it.
			if (mode != SyncEncryptionMode.Unknown)
			{
				radioGroup.Visibility = ViewStates.Gone;
				pwBox.FocusTextView();
			}
			else view.FindViewById<TextView>(Resource.Id.modeSelectionText).Visibility = ViewStates.Gone;
			// Back presses and outside taps can't close the dialog, so it ends only through Cancel
			// or Continue.
			Cancelable = false;

			var dialog = new MaterialAlertDialogBuilder(Activity)
				.SetTitle(Resource.String.cloud_sync)
				.SetView(view)
				.SetNeutralButton(Resource.String.faq, (_, _) => { })
				.SetNegativeButton(Resource.String.cancel, (_, _) => tcs.TrySetException(new SyncUserCancelException()))
				.SetPositiveButton(Resource.String.continue_, (_, _) => tcs.TrySetResult(new E2EEPasswordResult
				{
					Mode = radioGroup.CheckedRadioButtonId == Resource.Id.radioModeCBCHMAC
						? SyncEncryptionMode.CBCHMAC
						: SyncEncryptionMode.External,
					Password = pwBox.Text,
					ConfirmPassword = confirmPwBox.Text
				}))
				.Create();
			// Adding a Click handler after showing replaces the builder's listener, so FAQ opens
			// the FAQ without dismissing the dialog and faulting tcs.
			dialog.ShowEvent += (_, _) => dialog.GetButton((int) DialogButtonType.Neutral).Click += (_, _) => App.LaunchSyncFAQ();
			return dialog;
		}
	}
}

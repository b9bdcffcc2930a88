/*
 * Shows a non-cancelable dialog that collects a WebDAV URL, username and password, and reports the
 * result through a callback supplied by the caller. The create button passes the entered
 * credentials. Cancel and destruction pass null instead. InvokeCallback clears the callback after
 * the first call, so the caller hears at most once. An instance that the system rebuilds through
 * the parameterless constructor has no callback, so it dismisses itself.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using AndroidX.Preference;
using Google.Android.Material.Dialog;
using Google.Android.Material.Snackbar;
using Google.Android.Material.TextField;
using HtmlAgilityPack;
using MeltaRo;

namespace Diarium {
    public class WebDavDialog: DialogFragment {

        /// <summary>
        /// True only when the parameterless constructor built this instance, which leaves callback
        /// unset.
        /// </summary>
        bool recreated = false;

        Action<WebDavCredentials> callback;

        public WebDavDialog(Action<WebDavCredentials> callback): base() {
            this.callback = callback;
        }

        public WebDavDialog() {
            recreated = true;
        }

        public override void SetupDialog(Dialog dialog, int style) {
            base.SetupDialog(dialog, style);
            // A recreated instance has no caller to report to, so it closes instead of showing
            // empty fields.
            if (recreated) DismissAllowingStateLoss();
        }

        public override void OnDestroy() {
            base.OnDestroy();
            // Reports null when no button delivered a result. After a button, the callback is
            // already cleared, so this does nothing.
            InvokeCallback(null);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState) {
            if (recreated) {
                return base.OnCreateDialog(savedInstanceState);
            }

            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.webdav_dialog, null);

            var urlBox = view.FindViewById<TextInputEditText>(Resource.Id.credentialsURL);
            var usernameBox = view.FindViewById<TextInputEditText>(Resource.Id.credentialsUsername);
            var passwordBox = view.FindViewById<TextInputEditText>(Resource.Id.credentialsPassword);

            // Back presses and taps outside no longer close the dialog.
            Cancelable = false;

            return new MaterialAlertDialogBuilder(Activity).SetTitle("WebDAV").SetView(view)
                .SetNeutralButton(Resource.String.more_information, (se, ev) => Tools.LaunchUri("https://diary-help.example/faq?app=Diarium&topic=sync"))
                .SetNegativeButton(Resource.String.cancel, (se,ev) => InvokeCallback(null))
                .SetPositiveButton(Resource.String.dialog_create, (sw,ev) => InvokeCallback(new WebDavCredentials()
                {
                    URL = urlBox.Text,
                    Username = usernameBox.Text,
                    Password = passwordBox.Text
                })).Create();
        }

        /// <summary>
        /// Clears the callback after invoking it, so later calls, such as the one from OnDestroy,
        /// do nothing.
        /// </summary>
        void InvokeCallback(WebDavCredentials result)
        {
            callback?.Invoke(result);
            callback = null;
        }
    }
}

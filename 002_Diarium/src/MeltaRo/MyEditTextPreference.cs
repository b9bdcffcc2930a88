/*
 * A preference that edits a string through an EditTextDialog. A click shows the dialog on the
 * current activity, and the dialog hands the entered text back to SetValue, which persists it and
 * shows it as the summary. Only the two-argument constructor reads the XML singleLine and
 * maxLength attributes.
 */
using Android.Content;
using Android.Text;
using Android.Util;
using Java.Lang;
using Plugin.CurrentActivity;
using Android.Runtime;
using Android.Support.V7.Preferences;
using Android.Support.V4.App;
using System;

namespace MeltaRo
{
    [Android.Runtime.Register("meltaro.MyEditTextPreference")]
    public class MyEditTextPreference : Android.Support.V7.Preferences.Preference
    {
        private string editTextContent;
        private int? maxLength;
        private bool singleLine;

        public InputTypes InputTypes { get; set; }

        public MyEditTextPreference(Context context) : base(context) { }

        public MyEditTextPreference(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Attributes are looked up without a namespace, so they must be unprefixed in the XML.
            singleLine = attrs.GetAttributeValue(null, "singleLine") == "true";

            // maxLength stays null when the attribute is missing or is not an integer.
            if (int.TryParse(attrs.GetAttributeValue(null, "maxLength"), out var max))
            {
                maxLength = max;
            }
        }

        public MyEditTextPreference(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }

        public MyEditTextPreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnClick()
        {
            base.OnClick();
            var dialog = new EditTextDialog(Title, editTextContent, singleLine, maxLength, InputTypes, SetValue);

            // The current activity must be a FragmentActivity, or its fragment manager cannot be
            // found to show the dialog.
            Tools.ShowAllowStateLoss(dialog, (CrossCurrentActivity.Current.Activity as FragmentActivity).SupportFragmentManager, "editText");

        }
        public void SetValue(string value)
        {
            // The value is stored only if the change listeners accept it; the summary, the cached
            // content and the persisted string then all take the value.
            if (CallChangeListener(value))
            {
                Summary = editTextContent = value;
                PersistString(value);
                NotifyChanged();
            }
        }

        protected override Java.Lang.Object OnGetDefaultValue(Android.Content.Res.TypedArray a, int index)
        {
            return (Java.Lang.Object)a.GetString(index);
        }

        protected override void OnSetInitialValue(Java.Lang.Object defaultValue)
        {
            // The default value is ignored: the stored string, or an empty one if none is stored,
            // goes through SetValue, so the change listeners see it too.
            SetValue(GetPersistedString(string.Empty));
        }
    }
}

// Stand-in for the dialogs of Material Components (Xamarin.Google.Android.Material): the alert dialog
// builder (the AndroidX one, with Material's background insets), bottom sheets (dialogs that keep their
// behaviour's state), the date and time pickers (dialog fragments whose positive button reports their
// selection; the device or a test sets the selection through DeviceHost.SetPickerDate / SetPickerTime) and
// the snackbar (printed as the device prints a toast; its action is pressed through DeviceHost).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Google.Android.Material.Dialog
{
    /// <summary>The AndroidX alert dialog builder; its setters answer with the Material builder, so chains keep it.</summary>
    public partial class MaterialAlertDialogBuilder : AndroidX.AppCompat.App.AlertDialog.Builder
    {
        public MaterialAlertDialogBuilder(Context context) : base(context) { }
        public MaterialAlertDialogBuilder(Context context, int overrideThemeResId) : base(context, overrideThemeResId) { }
        public int BackgroundInsetTop { get; private set; }
        public int BackgroundInsetBottom { get; private set; }
        public int BackgroundInsetStart { get; private set; }
        public int BackgroundInsetEnd { get; private set; }
        public Drawable Background { get; private set; }
        public MaterialAlertDialogBuilder SetBackgroundInsetTop(int inset) { BackgroundInsetTop = inset; return this; }
        public MaterialAlertDialogBuilder SetBackgroundInsetBottom(int inset) { BackgroundInsetBottom = inset; return this; }
        public MaterialAlertDialogBuilder SetBackgroundInsetStart(int inset) { BackgroundInsetStart = inset; return this; }
        public MaterialAlertDialogBuilder SetBackgroundInsetEnd(int inset) { BackgroundInsetEnd = inset; return this; }
        public MaterialAlertDialogBuilder SetBackground(Drawable background) { Background = background; return this; }

        public override MaterialAlertDialogBuilder SetTitle(string title) => (MaterialAlertDialogBuilder)base.SetTitle(title);
        public override MaterialAlertDialogBuilder SetTitle(int titleId) => (MaterialAlertDialogBuilder)base.SetTitle(titleId);
        public override MaterialAlertDialogBuilder SetTitle(Java.Lang.ICharSequence title) => (MaterialAlertDialogBuilder)base.SetTitle(title);
        public override MaterialAlertDialogBuilder SetMessage(string message) => (MaterialAlertDialogBuilder)base.SetMessage(message);
        public override MaterialAlertDialogBuilder SetMessage(int messageId) => (MaterialAlertDialogBuilder)base.SetMessage(messageId);
        public override MaterialAlertDialogBuilder SetMessage(Java.Lang.ICharSequence message) => (MaterialAlertDialogBuilder)base.SetMessage(message);
        public override MaterialAlertDialogBuilder SetIcon(int iconId) => (MaterialAlertDialogBuilder)base.SetIcon(iconId);
        public override MaterialAlertDialogBuilder SetIcon(Drawable icon) => (MaterialAlertDialogBuilder)base.SetIcon(icon);
        public override MaterialAlertDialogBuilder SetView(View view) => (MaterialAlertDialogBuilder)base.SetView(view);
        public override MaterialAlertDialogBuilder SetView(int layoutResId) => (MaterialAlertDialogBuilder)base.SetView(layoutResId);
        public override MaterialAlertDialogBuilder SetCustomTitle(View customTitleView) => (MaterialAlertDialogBuilder)base.SetCustomTitle(customTitleView);
        public override MaterialAlertDialogBuilder SetCancelable(bool cancelable) => (MaterialAlertDialogBuilder)base.SetCancelable(cancelable);
        public override MaterialAlertDialogBuilder SetOnDismissListener(IDialogInterfaceOnDismissListener l) => (MaterialAlertDialogBuilder)base.SetOnDismissListener(l);
        public override MaterialAlertDialogBuilder SetOnCancelListener(IDialogInterfaceOnCancelListener l) => (MaterialAlertDialogBuilder)base.SetOnCancelListener(l);
        public override MaterialAlertDialogBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetPositiveButton(text, handler);
        public override MaterialAlertDialogBuilder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetPositiveButton(textId, handler);
        public override MaterialAlertDialogBuilder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetPositiveButton(text, listener);
        public override MaterialAlertDialogBuilder SetPositiveButton(int textId, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetPositiveButton(textId, listener);
        public override MaterialAlertDialogBuilder SetPositiveButton(Java.Lang.ICharSequence text, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetPositiveButton(text, listener);
        public override MaterialAlertDialogBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetNegativeButton(text, handler);
        public override MaterialAlertDialogBuilder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetNegativeButton(textId, handler);
        public override MaterialAlertDialogBuilder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetNegativeButton(text, listener);
        public override MaterialAlertDialogBuilder SetNegativeButton(int textId, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetNegativeButton(textId, listener);
        public override MaterialAlertDialogBuilder SetNegativeButton(Java.Lang.ICharSequence text, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetNegativeButton(text, listener);
        public override MaterialAlertDialogBuilder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetNeutralButton(text, handler);
        public override MaterialAlertDialogBuilder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetNeutralButton(textId, handler);
        public override MaterialAlertDialogBuilder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetNeutralButton(text, listener);
        public override MaterialAlertDialogBuilder SetNeutralButton(int textId, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetNeutralButton(textId, listener);
        public override MaterialAlertDialogBuilder SetNeutralButton(Java.Lang.ICharSequence text, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetNeutralButton(text, listener);
        public override MaterialAlertDialogBuilder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetItems(items, handler);
        public override MaterialAlertDialogBuilder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetItems(itemsId, handler);
        public override MaterialAlertDialogBuilder SetItems(Java.Lang.ICharSequence[] items, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetItems(items, listener);
        public override MaterialAlertDialogBuilder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetSingleChoiceItems(items, checkedItem, handler);
        public override MaterialAlertDialogBuilder SetSingleChoiceItems(int itemsId, int checkedItem, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetSingleChoiceItems(itemsId, checkedItem, handler);
        public override MaterialAlertDialogBuilder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetSingleChoiceItems(adapter, checkedItem, handler);
        public override MaterialAlertDialogBuilder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetSingleChoiceItems(adapter, checkedItem, listener);
        public override MaterialAlertDialogBuilder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<AndroidX.AppCompat.App.DialogMultiChoiceClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetMultiChoiceItems(items, checkedItems, handler);
        public override MaterialAlertDialogBuilder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) => (MaterialAlertDialogBuilder)base.SetAdapter(adapter, handler);
        public override MaterialAlertDialogBuilder SetAdapter(IListAdapter adapter, IDialogInterfaceOnClickListener listener) => (MaterialAlertDialogBuilder)base.SetAdapter(adapter, listener);
        public override MaterialAlertDialogBuilder SetOnDismissListener(EventHandler handler) => (MaterialAlertDialogBuilder)base.SetOnDismissListener(handler);
    }
}

namespace Google.Android.Material.BottomSheet
{
    /// <summary>A dialog shown as a sheet from the bottom; hiding its behaviour cancels it.</summary>
    public partial class BottomSheetDialog : AndroidX.AppCompat.App.AppCompatDialog
    {
        public BottomSheetDialog(Context context) : base(context) { Behavior = new BottomSheetBehavior { hidden = Cancel }; }
        /// <summary>
        /// The theme argument is ignored in this stub; Material's dialog builds on the given theme,
        /// or on its own bottom sheet theme when zero.
        /// </summary>
        public BottomSheetDialog(Context context, int theme) : this(context) { }
        protected BottomSheetDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public BottomSheetBehavior Behavior { get; }
        public bool DismissWithAnimation { get; set; }
    }

    public partial class BottomSheetBehavior : AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.Behavior
    {
        public const int StateDragging = 1, StateSettling = 2, StateExpanded = 3, StateCollapsed = 4, StateHidden = 5, StateHalfExpanded = 6;
        internal Action hidden;
        int state = StateCollapsed;
        public BottomSheetBehavior() { }
        /// <summary>
        /// Any state is taken at once in this stub; Material's behaviour settles to it, throws for
        /// dragging or settling, and ignores hidden on a sheet that is not hideable, where this
        /// stub still cancels the dialog.
        /// </summary>
        public int State { get => state; set { state = value; if (value == StateHidden) hidden?.Invoke(); } }
        public bool SkipCollapsed { get; set; }
        /// <summary>
        /// Starts true in this stub; a behaviour from Material's constructor starts not hideable,
        /// and its bottom sheet dialog then makes the sheet hideable while the dialog is
        /// cancelable.
        /// </summary>
        public bool Hideable { get; set; } = true;
        public int PeekHeight { get; set; }
        public bool Draggable { get; set; } = true;
    }

    public partial class BottomSheetDialogFragment : DialogFragment
    {
        public BottomSheetDialogFragment() { }
        protected BottomSheetDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new BottomSheetDialog(RequireContext(), Theme);
    }
}

namespace Google.Android.Material.DatePicker
{
    public interface IMaterialPickerOnPositiveButtonClickListener : IJavaObject { void OnPositiveButtonClick(Java.Lang.Object selection); }

    public sealed partial class CalendarConstraints : Java.Lang.Object
    {
        CalendarConstraints() { }
        /// <summary>
        /// Unbounded by default in this stub; Material's builder defaults to a fixed range of
        /// months.
        /// </summary>
        public long Start { get; private set; } = long.MinValue;
        public long End { get; private set; } = long.MaxValue;
        public int FirstDayOfWeek { get; private set; }

        public sealed partial class Builder : Java.Lang.Object
        {
            readonly CalendarConstraints c = new();
            public Builder() { }
            public Builder SetStart(long month) { c.Start = month; return this; }
            public Builder SetEnd(long month) { c.End = month; return this; }
            public Builder SetFirstDayOfWeek(int firstDayOfWeek) { c.FirstDayOfWeek = firstDayOfWeek; return this; }
            /// <summary>
            /// Each Build returns the same instance, so setters called after it change constraints
            /// already handed out; Material's builder makes a new object on each call.
            /// </summary>
            public CalendarConstraints Build() => c;
        }
    }

    /// <summary>
    /// A date (or date range) picker shown as a dialog. Its selection is a Long of UTC milliseconds at
    /// midnight, or a Pair of two for a range; the positive button hands it to the listeners.
    /// </summary>
    public sealed partial class MaterialDatePicker : DialogFragment
    {
        public const int InputModeCalendar = 0, InputModeText = 1;
        readonly List<IMaterialPickerOnPositiveButtonClickListener> positive = new();
        internal bool range;
        internal string title;
        MaterialDatePicker() { }

        public Java.Lang.Object Selection { get; internal set; }
        public CalendarConstraints CalendarConstraints { get; private set; }
        /// <summary>
        /// Dates show as UTC year-month-day here; Material formats the header text for the user's
        /// locale.
        /// </summary>
        public string HeaderText => Selection switch
        {
            AndroidX.Core.Util.Pair p => Day(p.First) + " – " + Day(p.Second),
            null => range ? "Start date – End date" : "Selected date",
            var d => Day(d),
        };
        static string Day(Java.Lang.Object millis) => millis == null ? "…" : DateTimeOffset.FromUnixTimeMilliseconds((long)millis).UtcDateTime.ToString("yyyy-MM-dd");
        internal static long Millis(DateTime day) => new DateTimeOffset(DateTime.SpecifyKind(day.Date, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
        public static long TodayInUtcMilliseconds() => Millis(DateTime.Today);

        /// <summary>
        /// Adding the same listener twice keeps two entries and returns true, so it is called
        /// twice; Material keeps its listeners in a set, so it returns false and calls the listener
        /// once.
        /// </summary>
        public bool AddOnPositiveButtonClickListener(IMaterialPickerOnPositiveButtonClickListener listener) { positive.Add(listener); return true; }
        public bool RemoveOnPositiveButtonClickListener(IMaterialPickerOnPositiveButtonClickListener listener) => positive.Remove(listener);
        public void ClearOnPositiveButtonClickListeners() => positive.Clear();

        public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new PickerDialog(RequireContext(), title, () => "selection: " + HeaderText,
            _ => { foreach (var l in positive.ToList()) l.OnPositiveButtonClick(Selection); }) { DatePicker = this };

        /// <summary>Sets what the user picked on the calendar.</summary>
        internal void Pick(DateTime start, DateTime? end) => Selection = range
            ? new AndroidX.Core.Util.Pair(new Java.Lang.Long(Millis(start)), new Java.Lang.Long(Millis(end ?? start)))
            : new Java.Lang.Long(Millis(start));

        public sealed partial class Builder : Java.Lang.Object
        {
            readonly MaterialDatePicker picker = new();
            Builder(bool range) { picker.range = range; picker.title = range ? "Select dates" : "Select date"; }
            public static Builder DatePicker() => new(false);
            public static Builder DateRangePicker() => new(true);
            public Builder SetSelection(Java.Lang.Object selection) { picker.Selection = selection; return this; }
            public Builder SetCalendarConstraints(CalendarConstraints bounds) { picker.CalendarConstraints = bounds; return this; }
            public Builder SetTitleText(string text) { picker.title = text; return this; }
            public Builder SetTitleText(int titleTextResId) { picker.title = global::Android.App.Application.Context.GetString(titleTextResId); return this; }
            /// <summary>
            /// The input mode is ignored in this stub; Material opens the picker in the chosen
            /// mode, calendar or text entry.
            /// </summary>
            public Builder SetInputMode(int inputMode) => this;
            /// <summary>
            /// Returns this builder's one picker on every call; Material's Build makes a new picker
            /// each time.
            /// </summary>
            public MaterialDatePicker Build() => picker;
        }
    }

    /// <summary>The dialog of a Material picker: its title, what is picked, OK and Cancel.</summary>
    internal sealed partial class PickerDialog : global::Android.App.Dialog
    {
        readonly Func<string> describe;
        readonly Action<View> onPositive;
        readonly global::Android.Widget.Button okButton;
        internal MaterialDatePicker DatePicker;
        internal TimePicker.MaterialTimePicker TimePicker;
        internal PickerDialog(Context context, string title, Func<string> describe, Action<View> onPositive) : base(context)
        {
            this.describe = describe; this.onPositive = onPositive;
            okButton = new global::Android.Widget.Button(context) { Text = "OK", Id = global::Android.Resource.Id.Button1 };
            SetTitle(title);
        }
        internal override IEnumerable<string> Describe()
        {
            foreach (var l in base.Describe()) yield return l;
            yield return describe();
            yield return "button positive: OK";
            yield return "button negative: Cancel";
        }
        internal override bool PressButton(string which)
        {
            switch (which.ToLowerInvariant())
            {
                case "positive" or "ok": onPositive(okButton); Dismiss(); return true;
                case "negative" or "cancel": Cancel(); return true;
                default: return false;
            }
        }
    }
}

namespace Google.Android.Material.TimePicker
{
    public sealed partial class TimeFormat : Java.Lang.Object
    {
        public const int Clock12h = 0, Clock24h = 1;
    }

    /// <summary>A time picker shown as a dialog: the user's hour and minute, which the positive button's listeners read.</summary>
    public sealed partial class MaterialTimePicker : DialogFragment
    {
        public const int InputModeClock = 0, InputModeKeyboard = 1;
        readonly List<View.IOnClickListener> positive = new();
        string title = "Select time";
        int format;
        MaterialTimePicker() { }

        public int Hour { get; internal set; }
        public int Minute { get; internal set; }
        /// <summary>
        /// As with the date picker, a duplicate listener is added again and called twice here;
        /// Material's set of listeners ignores it and returns false.
        /// </summary>
        public bool AddOnPositiveButtonClickListener(View.IOnClickListener listener) { positive.Add(listener); return true; }
        public bool RemoveOnPositiveButtonClickListener(View.IOnClickListener listener) => positive.Remove(listener);

        public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new DatePicker.PickerDialog(RequireContext(), title,
            () => "time: " + (format == TimeFormat.Clock24h ? $"{Hour:00}:{Minute:00}" : $"{(Hour + 11) % 12 + 1}:{Minute:00} {(Hour < 12 ? "AM" : "PM")}"),
            v => { foreach (var l in positive.ToList()) l.OnClick(v); }) { TimePicker = this };

        public sealed partial class Builder : Java.Lang.Object
        {
            readonly MaterialTimePicker picker = new();
            public Builder() { }
            public Builder SetTimeFormat(int format) { picker.format = format; return this; }
            public Builder SetHour(int hour) { picker.Hour = hour % 24; return this; }
            public Builder SetMinute(int minute) { picker.Minute = minute % 60; return this; }
            public Builder SetTitleText(string text) { picker.title = text; return this; }
            public Builder SetTitleText(int titleTextResId) { picker.title = global::Android.App.Application.Context.GetString(titleTextResId); return this; }
            /// <summary>
            /// Ignored in this stub; Material opens the picker on the clock or on keyboard entry,
            /// as asked.
            /// </summary>
            public Builder SetInputMode(int inputMode) => this;
            /// <summary>
            /// Each Build returns this builder's one picker; Material makes a new one per call.
            /// </summary>
            public MaterialTimePicker Build() => picker;
        }
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>A brief message at the bottom of the screen, printed by the device as a toast is; its action can be pressed (DeviceHost.PressSnackbarAction).</summary>
    public sealed partial class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2, LengthShort = -1, LengthLong = 0;
        string actionText;
        Action<View> action;
        Snackbar(View view, string text, int duration) { View = view; Text = text; Duration = duration; }

        public static Snackbar Make(View view, string text, int duration) => new(view ?? throw new Java.Lang.IllegalArgumentException("No suitable parent found from the given view. Please provide a valid view."), text, duration);
        public static Snackbar Make(View view, Java.Lang.ICharSequence text, int duration) => Make(view, text?.ToString(), duration);
        public static Snackbar Make(View view, int resId, int duration) => Make(view, view?.Context.GetString(resId), duration);

        public View View { get; }
        public string Text { get; private set; }
        public int Duration { get; set; }
        public bool IsShown { get; private set; }
        public Snackbar SetText(string message) { Text = message; return this; }
        public Snackbar SetDuration(int duration) { Duration = duration; return this; }
        public Snackbar SetAction(string text, Action<View> clickHandler) { actionText = text; action = clickHandler; return this; }
        public Snackbar SetAction(int resId, Action<View> clickHandler) => SetAction(View.Context.GetString(resId), clickHandler);
        public Snackbar SetAction(Java.Lang.ICharSequence text, View.IOnClickListener listener) => SetAction(text?.ToString(), listener == null ? null : v => listener.OnClick(v));

        /// <summary>
        /// The snackbar stays shown until it is dismissed or its action is pressed, whatever its
        /// duration; Material hides short and long snackbars once their time is up, and only an
        /// indefinite one waits.
        /// </summary>
        public void Show() { IsShown = true; DeviceHost.ShowSnackbar(this, "Snackbar: " + Text + (actionText != null && action != null ? " [" + actionText + "]" : "")); }
        public void Dismiss() { IsShown = false; DeviceHost.HideSnackbar(this); }

        /// <summary>The action's button was pressed: the action runs and the snackbar goes.</summary>
        internal bool PressAction()
        {
            if (action == null || !IsShown) return false;
            action(View);
            Dismiss();
            return true;
        }
    }
}

namespace Android.App
{
    public static partial class DeviceHost
    {
        /// <summary>The snackbar on screen, if any.</summary>
        public static Google.Android.Material.Snackbar.Snackbar Snackbar { get; private set; }
        internal static void ShowSnackbar(Google.Android.Material.Snackbar.Snackbar s, string line) { Snackbar = s; Say(line); }
        internal static void HideSnackbar(Google.Android.Material.Snackbar.Snackbar s) { if (Snackbar == s) Snackbar = null; }

        /// <summary>Presses the action of the snackbar on screen.</summary>
        public static void PressSnackbarAction()
        {
            if (Snackbar?.PressAction() != true) throw new InvalidOperationException("No snackbar with an action on screen");
        }

        static Google.Android.Material.DatePicker.PickerDialog TopPicker => Dialogs.LastOrDefault() as Google.Android.Material.DatePicker.PickerDialog;

        /// <summary>Picks a date (or, for a range picker, a range) on the date picker on screen.</summary>
        public static void SetPickerDate(DateTime start, DateTime? end = null)
        {
            var picker = TopPicker?.DatePicker ?? throw new InvalidOperationException("No date picker on screen");
            picker.Pick(start, end);
        }

        /// <summary>Sets the hour and minute of the time picker on screen.</summary>
        public static void SetPickerTime(int hour, int minute)
        {
            var picker = TopPicker?.TimePicker ?? throw new InvalidOperationException("No time picker on screen");
            picker.Hour = hour; picker.Minute = minute;
        }
    }
}

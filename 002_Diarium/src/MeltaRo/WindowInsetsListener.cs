/*
 * Adjusts views for window insets. A dialog window re-applies its attributes, a general listener
 * passes system-bar and cutout insets to a callback, and a keyboard listener pads a view so it
 * stays above the keyboard and the bars. The file also wraps click and date-picker callbacks as
 * Java listener objects.
 */
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using Google.Android.Material.AppBar;
using Google.Android.Material.BottomAppBar;
using static AndroidX.Core.View.WindowInsetsCompat;

namespace MeltaRo;

sealed class DialogPaddingListener : Java.Lang.Object, Android.Views.View.IOnApplyWindowInsetsListener
{
    Android.Views.Window w;

    public DialogPaddingListener(Android.Views.Window w) => this.w = w;

    public WindowInsets OnApplyWindowInsets(View? v, WindowInsets? windowInsets)
    {
        // Reassigning the window's own attributes makes it apply its layout parameters again on
        // each insets change. The insets pass through unchanged.
        w.Attributes = w.Attributes;
        return windowInsets;
    }
}

sealed class WindowInsetsListener : Java.Lang.Object, IOnApplyWindowInsetsListener
{
    /// <summary>
    /// KeyboardPaddingListener uses this same mask, so changing it changes what both listeners
    /// treat as bars.
    /// </summary>
    public static int TypeMask = WindowInsetsCompat.Type.SystemBars() | WindowInsetsCompat.Type.DisplayCutout();
    Action<View, Insets> callback;
    bool consumeInsets;

    public WindowInsetsListener(Action<View, Insets> callback, bool consumeInsets = false)
    {
        this.callback = callback;
        this.consumeInsets = consumeInsets;
    }

    public WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat windowInsets)
    {
        var inset = windowInsets.GetInsets(TypeMask);
        callback(v, inset);
        // When consuming, the reported amounts are subtracted, so a 48 px bottom bar is not
        // applied a second time by child views.
        return consumeInsets ? windowInsets.Inset(inset) : windowInsets;
    }
}

sealed class KeyboardPaddingListener : Java.Lang.Object, Android.Views.View.IOnApplyWindowInsetsListener
{
    AppBarLayout appBarLayout;

    /// <summary>
    /// The app bar is found only when the toolbar's direct parent is an AppBarLayout; otherwise the
    /// top inset is not applied.
    /// </summary>
    public KeyboardPaddingListener(MaterialToolbar tb = null) => appBarLayout = tb?.Parent as AppBarLayout;

    /// <summary>
    /// Keeps the view above the keyboard and the system bars: the bottom padding follows the
    /// keyboard, and the app bar (if any) clears the status bar.
    /// </summary>
    public WindowInsets OnApplyWindowInsets(View v, WindowInsets windowInsets)
    {
        var insets = WindowInsetsCompat.ToWindowInsetsCompat(windowInsets, v);
        var bars = insets.GetInsets(WindowInsetsListener.TypeMask);
        var ime = insets.GetInsets(WindowInsetsCompat.Type.Ime());
        // Bottom padding is the larger of the keyboard and bar insets. With an 800 px keyboard
        // over a 48 px navigation bar it is 800, and it drops to 48 once the keyboard hides.
        v.SetPadding(bars.Left, v.PaddingTop, bars.Right, Math.Max(ime.Bottom, bars.Bottom));
        appBarLayout?.SetPadding(appBarLayout.PaddingLeft, bars.Top, appBarLayout.PaddingRight, appBarLayout.PaddingBottom);
        return windowInsets;
    }
}

sealed class OnClickListener : Java.Lang.Object, Android.Views.View.IOnClickListener
{
    Action callback;

    public OnClickListener(Action callback) => this.callback = callback;

    public void OnClick(View v) => callback();
}

sealed class DatePickerResultListener : Java.Lang.Object, Google.Android.Material.DatePicker.IMaterialPickerOnPositiveButtonClickListener
{
    Action<DateTime, DateTime> callback;

    public DatePickerResultListener(Action<DateTime, DateTime> callback) => this.callback = callback;

    public void OnPositiveButtonClick(Java.Lang.Object p0)
    {
        // A range picker delivers a Pair of start and end milliseconds. A single-date picker
        // delivers one value, and the second date is passed as default.
        if (p0 is AndroidX.Core.Util.Pair p)
            callback(((long)p.First).FromAndroidMillis(), ((long)p.Second).FromAndroidMillis());
        else
            callback(((long)p0).FromAndroidMillis(), default);
    }
}

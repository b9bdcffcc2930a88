using System.Collections.Specialized;
using System.Globalization;
using System.Net.Http;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Activity.Result;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Button;
using Google.Android.Material.Dialog;
using Xamarin.Google.Android.Play.Core.Review;
using AlertDialogBuilder = AndroidX.AppCompat.App.AlertDialog.Builder;
using Color = Android.Graphics.Color;

namespace MeltaRo;

/// <summary>
/// Shared helpers of the vendor library: units, colours, dates, dialogs, toasts, files, links and the
/// app-wide HTTP client.
/// </summary>
public static partial class Tools
{
    public const string ProVersionSettingsKey = "isAppBought";
    public static string PlayStoreUri => "https://play.google.com/store/apps/details?id=" + Application.Context.PackageName;
    public static readonly DateTime UnixEpoch = DateTime.UnixEpoch;

    /// <summary>
    /// One client for the whole app, on the device's network handler.
    /// </summary>
    public static HttpClient HttpClient { get; } = new HttpClient(new Xamarin.Android.Net.AndroidMessageHandler()) { Timeout = TimeSpan.FromSeconds(60) };

    /// <summary>
    /// Falls back to a density of 1 when no context is available when the type is first used.
    /// </summary>
    public static float DisplayDensity { get; set; } = Application.Context?.Resources?.DisplayMetrics?.Density ?? 1;
    public static Typeface CurrentTypeface { get; set; } = Typeface.Default;
    public static DateTime LastPickerTime { get; set; } = DateTime.MinValue;
    public static CultureInfo CurrentCulture => CultureInfo.CurrentCulture;
    public static DayOfWeek FirstDayOfWeek => CurrentCulture.DateTimeFormat.FirstDayOfWeek;
    public static Activity RunningActivity => Platform.CurrentActivity;
    public static bool IsChromeOS => Application.Context.PackageManager.HasSystemFeature("org.chromium.arc.device_management");
    public static string AppVersion => AppInfo.VersionString;
    public static readonly List<string> ColorPickerPalette = ["#F44336", "#E91E63", "#9C27B0", "#673AB7", "#3F51B5", "#2196F3", "#03A9F4", "#00BCD4", "#009688", "#4CAF50", "#8BC34A", "#CDDC39", "#FFEB3B", "#FFC107", "#FF9800", "#FF5722", "#795548", "#9E9E9E", "#607D8B"];

    /// <summary>An activity of the app is on screen.</summary>
    public static bool IsAppOpen => RunningActivity is { IsFinishing: false, IsDestroyed: false };
    /// <summary>
    /// The 't' specifier is the AM/PM marker; "h:mm tt" is a 12-hour pattern, "HH:mm" a 24-hour
    /// one.
    /// </summary>
    public static bool Is24hFormat => !CurrentCulture.DateTimeFormat.ShortTimePattern.Contains('t');
    public static DateTime MinDateTime(DateTime a, DateTime b) => a < b ? a : b;
    public static DateTime MaxDateTime(DateTime a, DateTime b) => a > b ? a : b;
    public static bool IsOneOf<T>(this T value, params T[] values) => values.Contains(value);

    public static float DpToPx(float dp) => dp * DisplayDensity;
    /// <summary>
    /// 48 dp at a density of 2.625 is 126 px.
    /// </summary>
    public static int DpToPxRounded(this float dp) => (int)Math.Round(dp * DisplayDensity);
    public static int DpToPxRounded(this int dp) => DpToPxRounded((float)dp);

    public static ViewStates SetVisible(this bool visible) => visible ? ViewStates.Visible : ViewStates.Gone;

    public static Color GetColor(this string hex) => ColorHelper.FromHex(hex).ToPlatformColor();

    /// <summary>
    /// A colour is dark when its perceived brightness, blended over white by its alpha, is below the middle.
    /// </summary>
    public static bool IsDarkColor(this string hex) => GetColor(hex) is var c && IsDarkColor(c.A, c.R, c.G, c.B);
    public static bool IsDarkColor(byte a, byte r, byte g, byte b)
    {
        // Alpha 255 keeps the colour as is; alpha 0 gives white, which is light.
        double alpha = a / 255.0;
        double Blend(byte channel) => channel * alpha + 255 * (1 - alpha);
        // Opaque #2196F3 (33, 150, 243): 9.87 + 88.05 + 27.70 = 125.6, below 150, so dark. Black
        // at alpha 128 blends to about 127 per channel, also dark.
        return (0.299 * Blend(r) + 0.587 * Blend(g) + 0.114 * Blend(b)) < 150;
    }

    public static DateTime StartOfMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1);
    public static string ToLongDateStringFixed(this DateTime date) => date.ToString("D", CurrentCulture);
    public static string GetAbbreviatedDayName(this DateTime date) => CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(date.DayOfWeek);
    public static string ToMonthYearStringFixed(this DateTime date) => date.ToString("MMMM yyyy", CurrentCulture);
    public static DateTime FromAndroidMillis(this long millis) => DateTime.UnixEpoch.AddMilliseconds(millis).ToLocalTime();
    /// <summary>
    /// A date of unspecified kind is taken as local time, matching FromAndroidMillis, which returns
    /// local time.
    /// </summary>
    public static long ToAndroidMillis(this DateTime date) => new DateTimeOffset(date).ToUnixTimeMilliseconds();
    public static string TrimEnd(this string text, string suffix)
    {
        while (suffix.Length > 0 && text.EndsWith(suffix)) text = text[..^suffix.Length];
        return text;
    }

    /// <summary>
    /// Reads a number typed in the user's culture, or, when allowed, in the invariant one.
    /// </summary>
    public static bool TryParse(string text, bool allowInvariant, out decimal value) =>
        decimal.TryParse(text, NumberStyles.Number, CurrentCulture, out value) || (allowInvariant && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value));

    public static string HtmlEncode(string text, bool attribute) =>
        attribute ? System.Net.WebUtility.HtmlEncode(text) : (text ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");

    /// <summary>
    /// Android only forbids '/' and '\0' in names, so the characters other file systems reject are
    /// replaced too: "Notes: 1/2?" becomes "Notes_ 1_2_".
    /// </summary>
    public static string CleanFileName(string name) => string.Concat((name ?? "").Select(c => System.IO.Path.GetInvalidFileNameChars().Contains(c) || c is ':' or '*' or '?' or '"' or '<' or '>' or '|' or '\\' ? '_' : c)).Trim();

    public static T DeserializeFromStream<T>(Stream stream)
    {
        using var reader = new StreamReader(stream);
        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
    }

    /// <summary>Runs a task without waiting for it; a failure is logged.</summary>
    public static void Forget(Task task) => task.ContinueWith(t => t.Exception?.LogException(), TaskContinuationOptions.OnlyOnFaulted);

    public static void RunOnUiThread(Action action)
    {
        // On the main thread the action runs before this returns; from any other thread it runs
        // later, in posting order.
        if (Android.OS.Looper.MainLooper.IsCurrentThread) action();
        else new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);
    }

    public static void LogEvent(string name, Dictionary<string, object> properties = null) => Telemetry.LogEvent(name, properties);

    public static void LogException(this Exception exception, string where = null, Dictionary<string, object> properties = null, bool report = false)
    {
        Android.Util.Log.Error("Diarium", (where == null ? "" : where + ": ") + exception);
        // Every exception goes to the device log; only reported ones are sent as an event.
        if (report)
        {
            // The caller's dictionary is changed: "exception" and "where" are added to it.
            properties ??= [];
            properties["exception"] = exception.GetType().Name + ": " + exception.Message;
            if (where != null) properties["where"] = where;
            LogEvent("exception", properties);
        }
    }

    public static void ShowToast(string text, ToastLength length) => RunOnUiThread(() => Toast.MakeText(Application.Context, text, length).Show());
    public static void ShowToast(Java.Lang.ICharSequence text, ToastLength length) => ShowToast(text?.ToString(), length);
    public static void ShowToast(int textId, ToastLength length = ToastLength.Short) => ShowToast(Application.Context.GetString(textId), length);

    /// <summary>
    /// A toast with an optional heading before the text; duration true shows it long.
    /// </summary>
    public static void ShowToast(string text, string heading = null, bool duration = false) =>
        ShowToast(heading == null ? text : heading + ": " + text, duration ? ToastLength.Long : ToastLength.Short);

    public static void ShowAllowStateLoss(this DialogFragment dialog, FragmentManager manager, string tag)
    {
        // Showing through a destroyed manager would throw, so the dialog is dropped instead.
        if (manager == null || manager.IsDestroyed) return;
        // Committing after the state was saved does not throw, but the dialog is not restored if
        // the activity is recreated.
        manager.BeginTransaction().Add(dialog, tag).CommitAllowingStateLoss();
    }

    /// <summary>
    /// No listener: the button only closes the dialog.
    /// </summary>
    public static T SetPositiveButton<T>(this T builder, int textId) where T : AlertDialogBuilder => (T)builder.SetPositiveButton(textId, (EventHandler<DialogClickEventArgs>)null);
    public static T SetNegativeButton<T>(this T builder, int textId) where T : AlertDialogBuilder => (T)builder.SetNegativeButton(textId, (EventHandler<DialogClickEventArgs>)null);

    public static T SetNeutralButton<T>(this T builder, int textId) where T : AlertDialogBuilder => (T)builder.SetNeutralButton(textId, (EventHandler<DialogClickEventArgs>)null);

    /// <summary>
    /// An alert with a positive action and optional negative and neutral buttons.
    /// </summary>
    public static void ShowDialog(string positive, string negative, string message, string title, Action onPositive, string neutral = null, Action onNeutral = null)
    {
        RunOnUiThread(() =>
        {
            // With no activity on screen the dialog is dropped and onPositive never runs.
            if (RunningActivity is not { } activity) return;
            var builder = new MaterialAlertDialogBuilder(activity).SetTitle(title).SetMessage(message)
                .SetPositiveButton(positive, (_, _) => onPositive?.Invoke());
            // A button without a listener just closes the dialog.
            if (negative != null) builder.SetNegativeButton(negative, (EventHandler<DialogClickEventArgs>)null);
            if (neutral != null) builder.SetNeutralButton(neutral, (_, _) => onNeutral?.Invoke());
            builder.Show();
        });
    }

    public static void ShowInfoDialog(string message, string title, Action onClose) =>
        ShowDialog(Application.Context.GetString(Android.Resource.String.Ok), null, message, title, onClose);

    public static void LaunchUri(string uri)
    {
        try
        {
            // Started from the application context, so a new task is required.
            Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)).AddFlags(ActivityFlags.NewTask));
        }
        catch (ActivityNotFoundException)
        {
            // With no app to open it, the address is at least shown.
            ShowToast(uri, ToastLength.Long);
        }
    }

    public static void SendMail(string subject, string body = null)
    {
        // ActionSendto with a "mailto:" address offers only apps that handle email.
        var intent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("mailto:")).PutExtra(Intent.ExtraSubject, subject);
        if (body != null) intent.PutExtra(Intent.ExtraText, body);
        Application.Context.StartActivity(Intent.CreateChooser(intent, subject).AddFlags(ActivityFlags.NewTask));
    }

    public static void GoToAppUpdates(bool playStore = false) => LaunchUri(playStore ? "market://details?id=" + Application.Context.PackageName : PlayStoreUri);
    public static void ShowMoreApps() => LaunchUri("https://play.google.com/store/apps/developer?id=" + Uri.Encode(AppInfo.Name));

    /// <summary>
    /// Asks the Play review flow for a rating; where the flow can't run, the store page opens.
    /// </summary>
    public static void OpenReviewView()
    {
        if (RunningActivity is not { } activity) return;
        var manager = ReviewManagerFactory.Create(activity);
        manager.RequestReviewFlow().AddOnCompleteListener(new InAppReviewCompleteListener(manager, activity));
    }

    public static string GetPlatformLicenseHint() => IsChromeOS ? "The licence of the Play Store version also works on ChromeOS." : "The licence of the Play Store version is bound to your Google account.";

    public static bool HasPermission(string permission) => Application.Context.CheckSelfPermission(permission) == Permission.Granted;

    public static void HideKeyboard(View view)
    {
        var manager = (InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
        manager?.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        view.ClearFocus();
    }

    /// <summary>Focuses a text field with the cursor at its end and opens the keyboard.</summary>
    public static void FocusTextView(this EditText view)
    {
        view.RequestFocus();
        // The cursor goes after the last character; an empty field gives 0.
        view.SetSelection(view.Text?.Length ?? 0);
        var manager = (InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
        // Posted so the keyboard is asked for only after the focus request has been handled.
        view.Post(() => manager?.ShowSoftInput(view, ShowFlags.Implicit));
    }

    /// <summary>The text input layout a field sits in.</summary>
    public static Google.Android.Material.TextField.TextInputLayout GetInputLayout(this Google.Android.Material.TextField.TextInputEditText field)
    {
        // The field is not always the direct child of its layout, so the whole parent chain is
        // searched; null when it has none.
        for (var parent = field.Parent; parent != null; parent = parent.Parent)
            if (parent is Google.Android.Material.TextField.TextInputLayout layout) return layout;
        return null;
    }

    public static bool EnterClicked(this TextView.EditorActionEventArgs e) =>
        e.ActionId is ImeAction.Done or ImeAction.Go or ImeAction.Search or ImeAction.Send || e.Event?.KeyCode == Keycode.Enter;

    /// <summary>The surface colour tinted with the primary colour as Material tints raised surfaces.</summary>
    public static Color SurfaceColorWithElevation(this Context context, float elevation)
    {
        var surface = ColorHelper.ThemeAttributeColor(context, Resource.Attribute.colorSurface);
        var primary = ColorHelper.ThemeAttributeColor(context, Resource.Attribute.colorPrimary);
        // Elevation 1 gives (4.5 × ln 2 + 2) / 100 ≈ 0.051 of the primary colour, elevation 8
        // gives ≈ 0.119. Zero or less is guarded because ln 1 = 0 would still give 0.02.
        float alpha = elevation <= 0 ? 0 : (float)((4.5 * Math.Log(elevation + 1) + 2) / 100);
        return new Color(ColorUtils.BlendARGB(surface.ToArgb(), primary.ToArgb(), alpha));
    }

    public static void SetPadding(this View view, int horizontal, int vertical) => view.SetPadding(horizontal, vertical, horizontal, vertical);
    public static void SetMargins(ViewGroup.MarginLayoutParams layoutParams, int margin) => layoutParams.SetMargins(margin, margin, margin, margin);

    /// <summary>
    /// Calls back with the system bar and cutout insets each time the view's insets change.
    /// </summary>
    public static void SetWindowInsetsListener(this View view, Action<View, Insets> callback, bool consumeInsets = false) =>
        ViewCompat.SetOnApplyWindowInsetsListener(view, new WindowInsetsListener(callback, consumeInsets));

    public static void RegisterDialogPaddingListener(Android.App.Dialog dialog) => dialog?.Window?.DecorView?.SetOnApplyWindowInsetsListener(new DialogPaddingListener(dialog.Window));

    /// <summary>
    /// Applies a collection change to the list's adapter with the narrowest notification.
    /// </summary>
    public static void HandleCollectionChange(NotifyCollectionChangedEventArgs e, RecyclerView list)
    {
        var adapter = list.GetAdapter();
        if (adapter == null) return;
        switch (e.Action)
        {
            // Without the item list, a single item is assumed.
            case NotifyCollectionChangedAction.Add: adapter.NotifyItemRangeInserted(e.NewStartingIndex, e.NewItems?.Count ?? 1); break;
            case NotifyCollectionChangedAction.Remove: adapter.NotifyItemRangeRemoved(e.OldStartingIndex, e.OldItems?.Count ?? 1); break;
            case NotifyCollectionChangedAction.Move: adapter.NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex); break;
            case NotifyCollectionChangedAction.Replace: adapter.NotifyItemRangeChanged(e.NewStartingIndex, e.NewItems?.Count ?? 1); break;
            // Reset and unknown actions redraw the whole list.
            default: adapter.NotifyDataSetChanged(); break;
        }
    }

    public static AndroidX.AppCompat.Widget.PopupMenu ShowContextMenu(View anchor, int menuRes, EventHandler<AndroidX.AppCompat.Widget.PopupMenu.MenuItemClickEventArgs> handler)
    {
        var popup = new AndroidX.AppCompat.Widget.PopupMenu(anchor.Context, anchor);
        popup.Inflate(menuRes);
        // Menu items show their icons, which popups hide by default.
        popup.SetForceShowIcon(true);
        popup.MenuItemClick += handler;
        popup.Show();
        return popup;
    }

    public static Bitmap GetBitmap(int resId, Context context = null) => BitmapFactory.DecodeResource((context ?? Application.Context).Resources, resId);

    /// <summary>
    /// A round colour swatch button; the tag holds the colour.
    /// </summary>
    public static MaterialButton GetColorButton(Context context, string color, int nameId)
    {
        var button = new MaterialButton(context)
        {
            Tag = color,
            BackgroundTintList = GetColor(color).ToColorStateList(),
            LayoutParameters = new ViewGroup.MarginLayoutParams(DpToPxRounded(48), DpToPxRounded(48)),
        };
        // -1 means the button has no content description.
        if (nameId != -1) button.ContentDescription = context.GetString(nameId);
        return button;
    }

    /// <summary>
    /// Fills the Pro page with one row per reason: its icon and text.
    /// </summary>
    public static void FillProVersionPage((int Icon, int Text)[] reasons, LinearLayout container)
    {
        foreach (var (icon, text) in reasons)
        {
            var row = new TextView(container.Context) { Text = container.Context.GetString(text) };
            row.SetCompoundDrawablesRelativeWithIntrinsicBounds(icon, 0, 0, 0);
            row.CompoundDrawablePadding = DpToPxRounded(16);
            container.AddView(row);
        }
    }

    /// <summary>
    /// Custom tabs need Chrome; without it a hint is shown and true returned.
    /// </summary>
    public static bool ShowChromeAlertIfNeeded(Activity activity)
    {
        // Any activity that can view an https address counts as a browser.
        var browsers = activity.PackageManager.QueryIntentActivities(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://")), 0);
        if (browsers.Count > 0) return false;
        ShowInfoDialog("Please install or enable a web browser to sign in.", "Browser needed", null);
        return true;
    }

    /// <summary>Time formats are cached by the culture; a time zone change clears them.</summary>
    public static void InvalidateTimeFormats()
    {
        // DateTime.Now and culture formatting then read the current time zone and format settings
        // again.
        CultureInfo.CurrentCulture.ClearCachedData();
        TimeZoneInfo.ClearCachedData();
    }

    /// <summary>Writes a file under the cache folder (with the data, if given) and returns its path.</summary>
    public static string CreateTempFile(string fileName, byte[] data = null)
    {
        // All files share one folder, so the same name always reuses the same path.
        var dir = System.IO.Path.Combine(Application.Context.CacheDir.AbsolutePath, "share");
        Directory.CreateDirectory(dir);
        var path = System.IO.Path.Combine(dir, CleanFileName(fileName));
        // Given data overwrites a file of the same name; without data an existing file is kept as
        // it is, otherwise an empty one is made.
        if (data != null) File.WriteAllBytes(path, data);
        else if (!File.Exists(path)) File.Create(path).Dispose();
        return path;
    }

    public static void ShareFile(Android.Net.Uri uri, string text = null)
    {
        var intent = new Intent(Intent.ActionSend).SetType(Application.Context.ContentResolver.GetType(uri) ?? "*/*").PutExtra(Intent.ExtraStream, uri).AddFlags(ActivityFlags.GrantReadUriPermission);
        if (text != null) intent.PutExtra(Intent.ExtraText, text);
        RunningActivity?.StartActivity(Intent.CreateChooser(intent, (string)null));
    }

    /// <summary>Asks the system's document picker where to save a file of that name.</summary>
    public static void SaveFile(ActivityResultLauncher launcher, string fileName) =>
        launcher.Launch(new Intent(Intent.ActionCreateDocument).AddCategory(Intent.CategoryOpenable).SetType(Application.Context.ContentResolver.GetType(Android.Net.Uri.Parse("file:///" + fileName)) ?? "*/*").PutExtra(Intent.ExtraTitle, fileName));
    /// <summary>
    /// The launcher's input is the MIME type itself.
    /// </summary>
    public static void PickFile(ActivityResultLauncher launcher, string mimeType) => launcher.Launch(mimeType);
}

/*
 * Changes the fonts the whole app uses. It does this by swapping Typeface's private static field
 * sSystemFontMap, reached through Java reflection, for an ArrayMap that maps family ids to
 * typefaces loaded from the app's font resources. OverrideFont reads the chosen name from
 * Settings.FontFamily and loads the regular and medium weights. Loading is synchronous or through
 * MyFontCallback, and each result goes through SetTypeface, which rewrites the field. The
 * preference dialog lists the keys of Fonts, stores the picked name, and calls OverrideFont in
 * blocking mode. FontAdapter shows each row in its own font.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content.Resources;
using AndroidX.Preference;
using Java.Lang;
using MeltaRo;
using static MeltaRo.Localized;

namespace Diarium;

static class FontDownloadHelper
{
    /// <summary>
    /// Holds the field's value from before any override, so choosing the default font again can put
    /// it back.
    /// </summary>
    static Java.Lang.Object DefaultTypeface;
    /// <summary>
    /// Looked up once and then reused. It stays null if reflection fails, and then every write
    /// through it is skipped by the null-conditional calls.
    /// </summary>
    static Java.Lang.Reflect.Field staticField;

    /// <summary>
    /// Each tuple is the font resource and the regular and medium weights. The default entry has
    /// zeros and must stay first, because the dialog and FontAdapter treat position 0 as the
    /// default font.
    /// </summary>
    public static readonly Dictionary<string, (int resource, int regular, int medium)> Fonts = new()
    {
        [L(Resource.String.default_font)] = (0, 0, 0),
        ["Amarante"] = (Resource.Font.font_amarante, Resource.Font.amarante, Resource.Font.amarante),
        ["Aref Ruqaa"] = (Resource.Font.font_aref_ruqaa, Resource.Font.aref_ruqaa_regular, Resource.Font.aref_ruqaa_regular),
        ["Coming Soon"] = (Resource.Font.font_coming_soon, Resource.Font.coming_soon, Resource.Font.coming_soon),
        ["Courgette"] = (Resource.Font.font_courgette, Resource.Font.courgette, Resource.Font.courgette),
        ["Comic Neue"] = (Resource.Font.font_comic_neue, Resource.Font.comic_neue_regular, Resource.Font.comic_neue_bold),
        ["Dancing Script"] = (Resource.Font.font_dancing_script, Resource.Font.dancingscript_regular, Resource.Font.dancingscript_regular),
        ["Delius"] = (Resource.Font.font_delius, Resource.Font.delius, Resource.Font.delius),
        ["Dosis"] = (Resource.Font.font_dosis, Resource.Font.dosis_regular, Resource.Font.dosis_medium),
        ["Handlee"] = (Resource.Font.font_handlee, Resource.Font.handlee, Resource.Font.handlee),
        ["Lato"] = (Resource.Font.font_lato, Resource.Font.lato_regular, Resource.Font.lato_regular),
        ["Lobster"] = (Resource.Font.font_lobster, Resource.Font.lobster_regular, Resource.Font.lobster_regular),
        ["Lora"] = (Resource.Font.font_lora, Resource.Font.lora_regular, Resource.Font.lora_regular),
        ["Merriweather"] = (Resource.Font.font_merriweather, Resource.Font.merriweather_regular, Resource.Font.merriweather_regular),
        ["Montserrat"] = (Resource.Font.font_montserrat, Resource.Font.montserrat_regular, Resource.Font.montserrat_medium),
        ["Open Sans"] = (Resource.Font.font_open_sans, Resource.Font.opensans_regular, Resource.Font.opensans_medium),
        ["Oswald"] = (Resource.Font.font_oswald, Resource.Font.oswald_regular, Resource.Font.oswald_medium),
        ["Patrick Hand"] = (Resource.Font.font_patrick_hand, Resource.Font.patrick_hand_regular, Resource.Font.patrick_hand_regular),
        ["Patrick Hand SC"] = (Resource.Font.font_patrick_hand_sc, Resource.Font.patrick_hand_sc, Resource.Font.patrick_hand_sc),
        ["Raleway"] = (Resource.Font.font_raleway, Resource.Font.raleway_regular, Resource.Font.raleway_medium),
        ["Roboto"] = (Resource.Font.font_roboto, Resource.Font.roboto_regular, Resource.Font.roboto_medium),
        ["Roboto Slab"] = (Resource.Font.font_roboto_slab, Resource.Font.robotoslab_regular, Resource.Font.robotoslab_regular),
        ["Slabo 13px"] = (Resource.Font.font_slabo_13px, Resource.Font.slabo13px, Resource.Font.slabo13px),
        ["Tillana"] = (Resource.Font.font_tillana, Resource.Font.tillana_regular, Resource.Font.tillana_medium),
        ["Ubuntu"] = (Resource.Font.font_ubuntu, Resource.Font.ubuntu_regular, Resource.Font.ubuntu_medium),
        ["Walter Turncoat"] = (Resource.Font.font_walter_turncoat, Resource.Font.walterturncoat, Resource.Font.walterturncoat)
    };
    /// <summary>
    /// Collects every override under its family id. This whole map, not single entries, is what
    /// gets written into the field, so it takes the place of the original map.
    /// </summary>
    static ArrayMap TypefaceMaps = new();

    /// <summary>
    /// With block true, both weights are installed before this returns. Otherwise they arrive later
    /// through callbacks.
    /// </summary>
    public static void OverrideFont(bool appStart, bool block = false)
    {
        // && binds tighter than ||. So a Motorola device returns whether or not it is app start,
        // while other devices return only at app start with no custom font chosen.
        if (appStart && Settings.FontFamily == null || Build.Manufacturer?.ToLower() == "motorola")
            return; // Work around stack overflow issue on Motorola devices: https://github.com/xamarin/AndroidX/issues/128

        try
        {
            if (staticField == null)
            {
                try
                {
                    staticField = Class.FromType(typeof(Typeface)).GetDeclaredField("sSystemFontMap");
                    staticField.Accessible = true;
                    DefaultTypeface = staticField.Get(null);
                }
                catch (ReflectiveOperationException)
                {
                }
            }

            if (Settings.FontFamily is string name && Fonts.TryGetValue(name, out (int resource, int regular, int medium) font))
            {
                // Keeps an entry for serif-monospace, since the replacement map holds only the ids
                // added here.
                SetTypeface(Typeface.Create("serif-monospace", TypefaceStyle.Normal), "serif-monospace");

                // The regular weight becomes both Tools.CurrentTypeface and the sans-serif entry.
                GetTypeface(font.regular, t => // get rendered early to prevent flickering
                {
                    SetTypeface(Tools.CurrentTypeface = t, "sans-serif");

                    // Single-weight fonts such as "Lato" reuse the one loaded typeface for medium,
                    // so only one load is made.
                    if (font.regular == font.medium)
                        SetTypeface(t, "sans-serif-medium");
                }, block);
                // Fonts with a separate medium file, such as "Dosis", need a second load.
                if (font.regular != font.medium)
                    GetTypeface(font.medium, t => SetTypeface(t, "sans-serif-medium"), block);
            }
            else if (DefaultTypeface != null) // font changed from custom to default, reset
            {
                Settings.FontFamily = null;
                Tools.CurrentTypeface = Typeface.Default;
                staticField?.Set(null, DefaultTypeface);
            }
        }
        catch (Java.Lang.RuntimeException)
        {
        }
    } 
    /// <summary>
    /// A failed load arrives as null and is ignored, which leaves the previous entry in place.
    /// </summary>
    static void SetTypeface(Typeface typeface, string id)
    {
        if (typeface == null)
            return;
        TypefaceMaps.Put(id, typeface);
        staticField?.Set(null, TypefaceMaps);
    }
    /// <summary>
    /// In blocking mode the callback runs before this method returns. Otherwise MyFontCallback
    /// calls it later.
    /// </summary>
    public static void GetTypeface(int resource, Action<Typeface> callback, bool blocking = false)
    {
        if (blocking)
            callback(ResourcesCompat.GetFont(Android.App.Application.Context, resource));
        else
            ResourcesCompat.GetFont(Android.App.Application.Context, resource, new MyFontCallback(callback), null);
    }
}

/// <summary>
/// Turns both outcomes into one delegate, passing null on failure.
/// </summary>
sealed class MyFontCallback : ResourcesCompat.FontCallback
{
    Action<Typeface> callback;
    public MyFontCallback(Action<Typeface> callback) { this.callback = callback; }
    public override void OnFontRetrievalFailed(int reason) => callback(null);
    public override void OnFontRetrieved(Typeface typeface) => callback(typeface);
}

[Register("diarium.FontPreference")]
sealed class FontPreference : DialogPreference
{
    public FontPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
    /// <summary>
    /// Shows the stored font name, or the localized default label when none is set.
    /// </summary>
    public override Java.Lang.ICharSequence SummaryFormatted => new Java.Lang.String(Settings.FontFamily ?? L(Resource.String.default_font));
}

sealed class FontPreferenceFragment : PreferenceDialogFragmentCompat
{
    public FontPreferenceFragment() { }

    /// <summary>
    /// Maps dialog positions to font names in the same order the adapter shows them.
    /// </summary>
    List<string> fonts = FontDownloadHelper.Fonts.Keys.ToList();
    protected override void OnPrepareDialogBuilder(AlertDialog.Builder builder)
    {
        base.OnPrepareDialogBuilder(builder);

        var adapter = new FontAdapter(builder.Context, Resource.Layout.select_dialog_singlechoice_fontable, fonts.ToArray());
        // A stored name missing from the list gives IndexOf -1, and then no row is checked.
        builder.SetSingleChoiceItems(adapter, Settings.FontFamily == null ? 0 : fonts.IndexOf(Settings.FontFamily), this);
        // With no positive button, a tap on a row applies the choice at once.
        builder.SetPositiveButton((string)null, (IDialogInterfaceOnClickListener)null);
    }
    public override void OnClick(IDialogInterface dialog, int which)
    {
        dialog.Dismiss();
        // Row taps give positions 0 or more. Button presses give negative values.
        if (which >= 0)
        {
            // Position 0 is saved as null, which OverrideFont treats as the default font.
            Settings.FontFamily = which == 0 ? null : fonts[which];
            // Blocks so the new typefaces are in place before the change listener runs.
            FontDownloadHelper.OverrideFont(false, true);
            Preference.CallChangeListener(Settings.FontFamily);
        }
    }
    public static FontPreferenceFragment NewInstance(string key) => new()
    {
        Arguments = new Bundle(1).WithString("key", key)
    };
    /// <summary>
    /// Left empty because OnClick already saves the choice.
    /// </summary>
    public override void OnDialogClosed(bool positiveResult) { }
}

sealed class FontAdapter : NoFilterArrayAdapter
{
    public FontAdapter(View view, string[] fonts) : base(view, fonts) { }
    public FontAdapter(Context context, int layout_res, string[] fonts) : base(context, layout_res, Android.Resource.Id.Text1, fonts) { }
    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        // Passing null instead of convertView gives every row a new view, so a late font callback
        // only changes the row it was started for.
        var c = base.GetView(position, null, parent) as TextView;
        if (position == 0)
            c.Typeface = Typeface.Default;
        else
            FontDownloadHelper.GetTypeface(FontDownloadHelper.Fonts[c.Text].regular, t => c.Typeface = t);
        return c;
    }
}

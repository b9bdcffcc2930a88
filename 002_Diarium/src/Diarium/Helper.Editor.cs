using HtmlAgilityPack;
using MeltaRo;

namespace Diarium;

/// <summary>
/// Helpers of the entry editor: tag suggestions and their order, cleaning editor HTML, the colours
/// of styled spans, the heading of the search preview and sharing an entry.
/// </summary>
static partial class Helper
{
    /// <summary>
    /// The elements entry HTML keeps; CleanNode unwraps the others (keeping their content).
    /// </summary>
    static readonly HashSet<string> DefaultAllowedTags = ["p", "br", "ul", "ol", "li", "strong", "em", "u", "s", "a", "span"];

    /// <summary>
    /// Element names editors write for the formats entry HTML keeps under another name.
    /// </summary>
    static readonly Dictionary<string, string> TagAliases = new()
    {
        ["b"] = "strong",
        ["i"] = "em",
        ["cite"] = "em",
        ["del"] = "s",
        ["strike"] = "s",
        ["div"] = "p",
    };

    /// <summary>
    /// The tags of one kind as a sorted suggestion list for the tag dialog. With
    /// dimEntryTagsAndEvents the entry's own tags of that kind are in it, selected (so they sort
    /// first and show checked, and unchecking removes them); without, they are left out.
    /// </summary>
    internal static SortedObservableCollection<DiaryTag> InitTagSuggestions(DiaryEntry entry, DiaryTagType type, bool dimEntryTagsAndEvents = false)
    {
        var suggestions = new SortedObservableCollection<DiaryTag>();
        InitTagSuggestions(entry, suggestions, type, dimEntryTagsAndEvents);
        return suggestions;
    }

    /// <summary>
    /// Fills the suggestion list with the stored tags of one kind the entry does not have (see the
    /// other overload for includeEntryTags).
    /// </summary>
    internal static void InitTagSuggestions(DiaryEntry entry, SortedObservableCollection<DiaryTag> suggestions, DiaryTagType type, bool includeEntryTags = false)
    {
        List<DiaryTag> entryTags = entry?.Tags.Where(x => x.TypeEnum == type).ToList() ?? [];
        List<DiaryTag> tags = [];
        foreach (DiaryTag tag in DatabaseHelper.GetAllTags(type))
        {
            DiaryTag onEntry = entryTags.FirstOrDefault(x => DiaryEntry.IsSameTag(x, tag));
            if (onEntry == null)
            {
                tag.Selected = false;
                tags.Add(tag);
            }
            else if (includeEntryTags)
            {
                // The entry's own object is used, so selecting and unselecting act on the entry.
                onEntry.Selected = true;
                onEntry.Occurrences = tag.Occurrences;
                onEntry.MaxDiaryEntryId = tag.MaxDiaryEntryId;
                tags.Add(onEntry);
            }
        }

        // Tags given to the entry in this session and not stored yet.
        if (includeEntryTags)
        {
            foreach (DiaryTag tag in entryTags.Where(x => !tags.Contains(x)))
            {
                tag.Selected = true;
                tags.Add(tag);
            }
        }

        suggestions.InitWithRange(tags, false);
    }

    /// <summary>
    /// The unselected tags whose name contains the text (ignoring case): names that start with it
    /// first, then in the list's order.
    /// </summary>
    internal static List<DiaryTag> GetTagSuggestions(IEnumerable<DiaryTag> tags, string text)
    {
        text = text?.Trim() ?? "";
        return tags.Where(x => !x.Selected && x.Value != null && x.Value.Contains(text, StringComparison.CurrentCultureIgnoreCase))
            .OrderBy(x => x.Value.StartsWith(text, StringComparison.CurrentCultureIgnoreCase) ? 0 : 1)
            .ToList();
    }

    /// <summary>
    /// A menu of the tag orders at the anchor, the current one checked; picking one stores it and
    /// calls onChanged (which re-sorts the shown list).
    /// </summary>
    public static void ShowTagSortingMenu(View anchor, Action onChanged)
    {
        var popup = new AndroidX.AppCompat.Widget.PopupMenu(anchor.Context, anchor);
        (TagSorting Sorting, int Title)[] orders =
        [
            (TagSorting.Name, Resource.String.tag_sorting_name),
            (TagSorting.MostFrequentlyUsedFirst, Resource.String.tag_sorting_frequency),
            (TagSorting.MostRecentlyUsedFirst, Resource.String.tag_sorting_recent),
        ];
        for (int i = 0; i < orders.Length; i++)
        {
            popup.Menu.Add(1, (int)orders[i].Sorting, i, orders[i].Title)
                .SetCheckable(true)
                .SetChecked(Settings.TagSorting == orders[i].Sorting);
        }
        popup.Menu.SetGroupCheckable(1, true, true);
        popup.MenuItemClick += (_, e) =>
        {
            var sorting = (TagSorting)e.Item.ItemId;
            if (sorting == Settings.TagSorting)
                return;
            Settings.TagSorting = sorting;
            onChanged?.Invoke();
        };
        popup.Show();
    }

    /// <summary>
    /// Normalises editor HTML to what entries keep: b, i, del and strike become strong, em and s;
    /// elements outside allowedTags (null: the default set) give way to their content; attributes
    /// other than a link's href and a span's colours are dropped, a span without colours is
    /// unwrapped; with removeEmpty, inline elements without text are dropped. With recursive the
    /// whole subtree is cleaned, else only the node's children.
    /// </summary>
    public static void CleanNode(HtmlNode node, ICollection<string> allowedTags, bool removeEmpty, bool recursive)
    {
        allowedTags ??= DefaultAllowedTags;

        foreach (HtmlNode child in node.ChildNodes.ToList())
        {
            if (child.NodeType == HtmlNodeType.Comment)
            {
                child.Remove();
                continue;
            }

            if (child.NodeType != HtmlNodeType.Element)
                continue;

            if (TagAliases.TryGetValue(child.Name, out string alias))
                child.Name = alias;

            if (recursive)
                CleanNode(child, allowedTags, removeEmpty, true);

            if (!allowedTags.Contains(child.Name))
            {
                Unwrap(child);
                continue;
            }

            switch (child.Name)
            {
                case "a":
                    string href = child.GetAttributeValue("href", null);
                    child.Attributes.RemoveAll();
                    if (string.IsNullOrEmpty(href))
                    {
                        Unwrap(child);
                        continue;
                    }
                    child.SetAttributeValue("href", href);
                    break;

                case "span":
                    string style = child.Attributes["style"] is HtmlAttribute styleAttribute
                        && TryGetStyleColors(styleAttribute, out string background, out string foreground, false)
                        ? string.Join(";", new[] { foreground == null ? null : "color:" + foreground, background == null ? null : "background-color:" + background }.Where(x => x != null))
                        : null;
                    child.Attributes.RemoveAll();
                    if (style == null)
                    {
                        Unwrap(child);
                        continue;
                    }
                    child.SetAttributeValue("style", style);
                    break;

                default:
                    child.Attributes.RemoveAll();
                    break;
            }

            if (removeEmpty && child.Name is "strong" or "em" or "u" or "s" or "a" or "span" && child.InnerText.Length == 0 && !child.HasChildNodes)
                child.Remove();
        }
    }

    /// <summary>
    /// Replaces the element by its children.
    /// </summary>
    static void Unwrap(HtmlNode element)
    {
        if (element.ParentNode is { } parent)
            parent.RemoveChild(element, true);
    }

    /// <summary>
    /// Reads the text colour (color) and highlight (background-color, background) of a style
    /// attribute as hex colours (#RRGGBB or #AARRGGBB; rgb() and rgba() are converted). Values that
    /// can't be read are left out; transparent, inherit and the like count only with
    /// allowTransparent (as #00000000). True when either colour was found.
    /// </summary>
    public static bool TryGetStyleColors(HtmlAttribute style, out string backgroundColor, out string foregroundColor, bool allowTransparent)
    {
        backgroundColor = null;
        foregroundColor = null;
        if (style?.Value is not { } value)
            return false;

        foreach (string declaration in System.Net.WebUtility.HtmlDecode(value).Split(';'))
        {
            int colon = declaration.IndexOf(':');
            if (colon < 0)
                continue;

            string property = declaration[..colon].Trim().ToLowerInvariant();
            string color = ParseCssColor(declaration[(colon + 1)..].Trim(), allowTransparent);
            if (color == null)
                continue;

            if (property == "color")
                foregroundColor = color;
            else if (property is "background-color" or "background")
                backgroundColor = color;
        }

        return backgroundColor != null || foregroundColor != null;
    }

    /// <summary>
    /// A CSS colour as hex, null when it is not one this app keeps.
    /// </summary>
    static string ParseCssColor(string css, bool allowTransparent)
    {
        css = css.Replace("!important", "").Trim().ToLowerInvariant();
        if (css.Length == 0)
            return null;

        if (css is "transparent" or "inherit" or "initial" or "unset" or "currentcolor" or "none")
            return allowTransparent ? "#00000000" : null;

        if (css[0] == '#')
        {
            string hex = css[1..];
            return hex.Length is 3 or 4 or 6 or 8 && hex.All(char.IsAsciiHexDigit) ? "#" + hex.ToUpperInvariant() : null;
        }

        var match = System.Text.RegularExpressions.Regex.Match(css, @"^rgba?\(\s*(\d{1,3})\s*,\s*(\d{1,3})\s*,\s*(\d{1,3})\s*(?:,\s*([\d.]+)\s*)?\)$");
        if (match.Success)
        {
            int r = Math.Min(255, int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture));
            int g = Math.Min(255, int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture));
            int b = Math.Min(255, int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture));
            int a = 255;
            if (match.Groups[4].Success && double.TryParse(match.Groups[4].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double alpha))
                a = (int)Math.Round(Math.Clamp(alpha, 0, 1) * 255);
            if (a == 0 && !allowTransparent)
                return null;
            return a == 255 ? $"#{r:X2}{g:X2}{b:X2}" : $"#{a:X2}{r:X2}{g:X2}{b:X2}";
        }

        var named = System.Drawing.Color.FromName(css);
        return named.IsKnownColor ? $"#{named.R:X2}{named.G:X2}{named.B:X2}" : null;
    }

    /// <summary>
    /// How many characters the heading takes at the start of the text MyHtml.FromHtml makes of an
    /// entry's HTML: the heading element's text and the line break after it; 0 without a heading.
    /// </summary>
    public static int GetHeadingLength(HtmlDocument document)
    {
        HtmlNode heading = document?.DocumentNode.Descendants().FirstOrDefault(x => x.Attributes.Contains(DiaryEntry.HeadingAttribute));
        if (heading == null)
            return 0;

        return System.Net.WebUtility.HtmlDecode(heading.InnerText).Length + 1;
    }

    /// <summary>
    /// Shares the entry: its date, heading and text, with its attachments (entry.Media, loaded by
    /// the caller) as files.
    /// </summary>
    public static void ShareEntry(DiaryEntry entry)
    {
        if (Tools.RunningActivity is not { } activity)
            return;

        StringBuilder text = new();
        text.AppendLine(entry.GetTitleDate(true, Settings.ShowEntryTime, true));
        if (!string.IsNullOrWhiteSpace(entry.Heading))
            text.AppendLine(entry.Heading.Trim());
        text.Append(entry.PlainText);

        List<Android.Net.Uri> files = [];
        foreach (DiaryMedia media in entry.Media ?? [])
        {
            if (media.GetData() is { } data)
                files.Add(MyFileProvider.GetUriForData(data, media.FullName));
        }

        Intent intent;
        if (files.Count == 0)
        {
            intent = new Intent(Intent.ActionSend).SetType("text/plain");
        }
        else if (files.Count == 1)
        {
            intent = new Intent(Intent.ActionSend).SetType("*/*").PutExtra(Intent.ExtraStream, files[0]);
        }
        else
        {
            intent = new Intent(Intent.ActionSendMultiple).SetType("*/*")
                .PutParcelableArrayListExtra(Intent.ExtraStream, files.Cast<IParcelable>().ToList());
        }

        intent.PutExtra(Intent.ExtraSubject, entry.HeadingOrTime)
            .PutExtra(Intent.ExtraText, text.ToString())
            .AddFlags(ActivityFlags.GrantReadUriPermission);
        activity.StartActivity(Intent.CreateChooser(intent, Localized.L(Resource.String.share)));
    }
}

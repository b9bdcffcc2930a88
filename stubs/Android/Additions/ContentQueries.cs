// Stand-in additions for the feeds and day data of the app.
// Android.Content.ContentResolver (Mono.Android): a query answers the rows the provider holds that its
// selection picks, in the order asked for, as the providers do with SQL: clauses "COL op ?" (=, !=, <, <=,
// >, >=) and "COL [NOT] IN (?, ...)" joined by AND take their values from the selection arguments in turn;
// sortOrder is "COL [ASC|DESC]". The calendar provider's instances uri .../instances/when/BEGIN/END answers
// the event instances that overlap that time (milliseconds; begin <= END and end >= BEGIN), as
// CalendarContract.Instances does.
// Android.App.DeviceHost: the device has a web browser, which answers view intents for web addresses (a
// sign-in page "opens" there: the start prints it, and the start or a test delivers the address it returns to).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Android.App
{
    public static partial class DeviceHost
    {
        static IEnumerable<Android.Content.PM.ResolveInfo> WebBrowser(Android.Content.Intent intent) =>
            intent.Action == Android.Content.Intent.ActionView && intent.Data?.Scheme is "http" or "https"
                ? [new Android.Content.PM.ResolveInfo { ActivityInfo = new Android.Content.PM.ActivityInfo { Name = "com.android.browser.BrowserActivity", PackageName = "com.android.browser" } }]
                : [];
    }
}

namespace Android.Content
{
    public partial class ContentResolver
    {
        static List<Dictionary<string, JsonElement>> Select(Android.Net.Uri uri, List<Dictionary<string, JsonElement>> rows, string selection, string[] args, string sortOrder)
        {
            var segments = uri.PathSegments.ToList();
            if (segments.Count == 4 && segments[0] == "instances" && segments[1] == "when" && long.TryParse(segments[2], out long from) && long.TryParse(segments[3], out long to))
                rows = rows.Where(r => Number(r, "begin") <= to && (r.ContainsKey("end") ? Number(r, "end") : Number(r, "begin")) >= from).ToList();

            int next = 0;
            foreach (var clause in Regex.Split(selection ?? "", @"\s+AND\s+", RegexOptions.IgnoreCase).Where(c => c.Trim().Length > 0))
            {
                if (Regex.Match(clause, @"^\s*(\w+)\s+(NOT\s+)?IN\s*\(([^)]*)\)\s*$", RegexOptions.IgnoreCase) is { Success: true } list)
                {
                    var values = list.Groups[3].Value.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(_ => args[next++]).ToList();
                    bool not = list.Groups[2].Success;
                    rows = rows.Where(r => values.Any(v => Compare(r, list.Groups[1].Value, v) == 0) != not).ToList();
                }
                else if (Regex.Match(clause, @"^\s*(\w+)\s*(=|!=|<>|<=|>=|<|>)\s*\?\s*$") is { Success: true } m)
                {
                    string column = m.Groups[1].Value, op = m.Groups[2].Value, value = args[next++];
                    rows = rows.Where(r => Compare(r, column, value) is var c && op switch
                    {
                        "=" => c == 0, "!=" or "<>" => c != 0, "<" => c < 0, "<=" => c <= 0, ">" => c > 0, _ => c >= 0,
                    }).ToList();
                }
                else throw new Java.Lang.IllegalArgumentException("near \"" + clause.Trim() + "\": syntax error");
            }

            if (Regex.Match(sortOrder ?? "", @"^\s*(\w+)(\s+(ASC|DESC))?\s*$", RegexOptions.IgnoreCase) is { Success: true } sort)
            {
                var sorted = rows.OrderBy(r => r.TryGetValue(sort.Groups[1].Value, out var v) ? v.ToString() : "", Comparer<string>.Create(CompareValues)).ToList();
                if (sort.Groups[3].Value.Equals("DESC", StringComparison.OrdinalIgnoreCase)) sorted.Reverse();
                rows = sorted;
            }
            return rows;
        }

        static double Number(Dictionary<string, JsonElement> row, string column) =>
            row.TryGetValue(column, out var v) && double.TryParse(v.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;

        static int Compare(Dictionary<string, JsonElement> row, string column, string value) =>
            CompareValues(row.TryGetValue(column, out var v) && v.ValueKind != JsonValueKind.Null ? v.ToString() : null, value);

        /// <summary>Numbers by value, other values as text; a missing value comes first.</summary>
        static int CompareValues(string a, string b) =>
            a == null || b == null ? (a == null ? (b == null ? 0 : -1) : 1)
            : double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double x) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out double y) ? x.CompareTo(y)
            : string.CompareOrdinal(a, b);
    }
}

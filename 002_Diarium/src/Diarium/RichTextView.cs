using Android.Text;
using Android.Text.Style;
using Android.Views.InputMethods;
using MeltaRo;

namespace Diarium;

/// <summary>
/// The rich-text editor of entries and templates: an EditText whose text carries the formatting as
/// spans (MyHtml turns HTML into spans and back). Lists are paragraph spans kept in shape by the
/// paragraph watchers; text typed right after formatted text, or after a format was switched on at
/// the cursor, takes that format. A formatting bar (views format_* of the screen) is wired up by
/// Initialize when the screen has one.
/// </summary>
[Register("zenvafen.diarium.RichTextView")]
sealed class RichTextView : EditText
{
    /// <summary>
    /// The formats switched on or off at the cursor with nothing selected; they apply to what is
    /// typed there next.
    /// </summary>
    readonly List<(Java.Lang.Object Format, bool On)> pendingFormats = [];
    int pendingPosition = -1;

    public RichTextView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        SetTextSize(ComplexUnitType.Sp, (float)Settings.FontSize);
        if (Tools.CurrentTypeface != null)
            Typeface = Tools.CurrentTypeface;
        InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagMultiLine | Android.Text.InputTypes.TextFlagCapSentences;
    }

    /// <summary>
    /// Prepares the editor for its screen: the placeholder of the entry editor and the buttons of
    /// the screen's formatting bar.
    /// </summary>
    public void Initialize(Activity activity)
    {
        if (activity is DetailsActivity)
            Hint = Helper.GetRandomPlaceholder();

        Wire(activity, Resource.Id.format_bold, () => ToggleFormat(new StyleSpan(TypefaceStyle.Bold)));
        Wire(activity, Resource.Id.format_italic, () => ToggleFormat(new StyleSpan(TypefaceStyle.Italic)));
        Wire(activity, Resource.Id.format_underline, () => ToggleFormat(new UnderlineSpan()));
        Wire(activity, Resource.Id.format_strikethrough, () => ToggleFormat(new StrikethroughSpan()));
        Wire(activity, Resource.Id.format_highlight, () => ToggleFormat(new BackgroundColorSpan(Tools.GetColor(Helper.HighlightColors[0]))));
        Wire(activity, Resource.Id.format_list_bulleted, () => ToggleList(ListType.Unordered));
        Wire(activity, Resource.Id.format_list_numbered, () => ToggleList(ListType.Ordered));
    }

    static void Wire(Activity activity, int id, Action action)
    {
        if (activity.FindViewById(id) is { } button)
            button.Click += (_, _) => action();
    }

    /// <summary>
    /// Shows the HTML (an entry's or template's text) for editing; the cursor goes to the end.
    /// </summary>
    public void UpdateHtml(string html)
    {
        pendingFormats.Clear();
        TextFormatted = MyHtml.FromHtml(string.IsNullOrEmpty(html) ? "<p></p>" : html);
        AttachWatchers();
        SetSelection(Length());
    }

    /// <summary>
    /// The text as HTML: a paragraph per line, lists as ul/ol, inline formats as elements.
    /// </summary>
    public string GetHtml() => (EditableText ?? new SpannableStringBuilder(Text)).ToHtml();

    /// <summary>
    /// The watchers are spans of the text (as a TextView attaches its listeners), so every edit of
    /// it reaches them, whoever makes it.
    /// </summary>
    void AttachWatchers()
    {
        if (EditableText is not { } text)
            return;

        foreach (var watcher in new Java.Lang.Object[] { new ParagraphCollapseRemover(), new ParagraphBleedAdjuster(), new ParagraphCollapseAdjuster(), new FormatWatcher(this), new EndOfBufferMarkerAdder() })
            text.SetSpan(watcher, 0, text.Length(), SpanTypes.InclusiveInclusive);
    }

    /// <summary>
    /// Switches a format for the selection; with nothing selected, for what is typed at the cursor
    /// next.
    /// </summary>
    public void ToggleFormat(Java.Lang.Object format)
    {
        if (EditableText is not { } text)
            return;

        int start = Math.Min(SelectionStart, SelectionEnd), end = Math.Max(SelectionStart, SelectionEnd);
        if (start < end)
        {
            InlineFormatter.ToggleFormat(text, format, start, end);
            return;
        }

        if (pendingPosition != start)
            pendingFormats.Clear();
        pendingPosition = start;

        bool on = !InlineFormatter.HasFormat(text, format, start, start);
        int existing = pendingFormats.FindIndex(x => InlineFormatter.IsSameFormat(x.Format, format));
        if (existing >= 0)
            pendingFormats.RemoveAt(existing);
        else
            pendingFormats.Add((format, on));
    }

    /// <summary>
    /// Switches the lines of the selection to the list type, or out of it when they have it.
    /// </summary>
    public void ToggleList(ListType listType)
    {
        if (EditableText is not { } text)
            return;

        text.ToggleListInternal(listType, Math.Min(SelectionStart, SelectionEnd), Math.Max(SelectionStart, SelectionEnd));
    }

    /// <summary>
    /// Samsung keyboards get a connection that lets them work on the text directly (see
    /// SamsungInputConnection).
    /// </summary>
    public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
    {
        IInputConnection connection = base.OnCreateInputConnection(outAttrs);
        if (connection != null && string.Equals(Build.Manufacturer, "samsung", StringComparison.OrdinalIgnoreCase))
            return new SamsungInputConnection(this, connection);
        return connection;
    }

    /// <summary>
    /// Gives typed text the formats of the text it continues: spans that end where the text is
    /// inserted grow over it, and formats switched at the cursor are applied (or left off).
    /// </summary>
    sealed class FormatWatcher(RichTextView view) : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        readonly List<CarryOverSpan> carryOver = [];
        TextChangedEvent change;

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
            carryOver.Clear();
            change = new TextChangedEvent(s, start, count, after);
            if (s is not ISpanned spanned || count != 0 || after == 0 || start == 0)
                return;

            foreach (var span in spanned.GetSpans(start, start, InlineFormatter.CharacterStyleClass))
            {
                if (span is not CharacterStyle style || span is URLSpan || InlineFormatter.IsComposing(span, spanned))
                    continue;
                int spanStart = spanned.GetSpanStart(span), spanEnd = spanned.GetSpanEnd(span);
                if (spanEnd == start && spanStart < start)
                    carryOver.Add(new CarryOverSpan { Span = style, Start = spanStart, End = spanEnd });
            }
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            if (s is not ISpannable text || change is not { isAddingCharacters: true } || count == 0)
                return;

            // A new line starts without the formats of the line before.
            string inserted = text.SubSequence(start, start + count);
            int end = start + count;
            if (inserted.StartsWith('\n'))
            {
                carryOver.Clear();
                view.pendingFormats.Clear();
                return;
            }

            var pending = view.pendingPosition == start ? view.pendingFormats.ToList() : [];
            view.pendingFormats.Clear();
            view.pendingPosition = -1;

            foreach (var carry in carryOver)
            {
                // A format switched off at the cursor is not carried on.
                if (pending.Any(x => !x.On && InlineFormatter.IsSameFormat(x.Format, carry.Span)))
                    continue;
                if (text.GetSpanStart(carry.Span) == carry.Start && text.GetSpanEnd(carry.Span) == carry.End)
                    text.SetSpan(carry.Span, carry.Start, end, text.GetSpanFlags(carry.Span));
            }
            carryOver.Clear();

            foreach (var (format, on) in pending)
            {
                if (on)
                    text.SetSpan(InlineFormatter.Copy(format), start, end, SpanTypes.ExclusiveExclusive);
                else if (InlineFormatter.HasFormat(text, format, start, end))
                    InlineFormatter.ToggleFormat(text, format, start, end);
            }
        }

        public void AfterTextChanged(IEditable s)
        {
            if (s != null && change is { removedNewline: true })
                s.MergeListSpans();
            change = null;
        }
    }
}

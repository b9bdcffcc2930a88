// Stand-in for the WordPress Aztec editor (org.wordpress:aztec, a custom Xamarin binding with no package):
// Org.Wordpress.Aztec (Aztec, AztecText, AztecTextFormat, ITextFormat, IHistoryListener, History),
// Org.Wordpress.Aztec.Formatting.BlockFormatter, Org.Wordpress.Aztec.Plugins (IToolbarButton,
// IMediaToolbarButtonMediaToolbarClickListener) and Org.Wordpress.Aztec.Toolbar (AztecToolbar, IAztecToolbar,
// IAztecToolbarClickListener, IToolbarAction, ToolbarActionType, RippleToggleButton). Plain: AztecText is an
// EditText that keeps its text with spans; FromHtml/ToPlainHtml read and write the few tags the app's HTML
// holds (paragraphs and line breaks, bold, italic, underline, strikethrough, links, bulleted and numbered
// lists); History keeps the text before each edit for undo and redo. AztecToolbar inflates the library's
// layout aztec_format_bar (merged into the app's resources, where the app can override it) and adds plugin
// buttons to its plugin_buttons row. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using ICharSequence = Java.Lang.ICharSequence;
using Org.Wordpress.Aztec.Formatting;
using Org.Wordpress.Aztec.Plugins;
using Org.Wordpress.Aztec.Toolbar;

namespace Org.Wordpress.Aztec
{
    [Register("org/wordpress/aztec/ITextFormat", "", "Org.Wordpress.Aztec.ITextFormatInvoker")]
    public partial interface ITextFormat : IJavaObject, IJavaPeerable
    {
    }

    /// <summary>The editor's formats (a Java enum); only the list formats are used.</summary>
    [Register("org/wordpress/aztec/AztecTextFormat", DoNotGenerateAcw = true)]
    public sealed partial class AztecTextFormat : Java.Lang.Object, ITextFormat
    {
        readonly string name;
        AztecTextFormat(string name) { this.name = name; }

        public static AztecTextFormat FormatUnorderedList { get; } = new("FORMAT_UNORDERED_LIST");
        public static AztecTextFormat FormatOrderedList { get; } = new("FORMAT_ORDERED_LIST");

        public string Name() => name;
        public override string ToString() => name;
    }

    /// <summary>Told when undo or redo becomes possible and when one was done.</summary>
    [Register("org/wordpress/aztec/IHistoryListener", "", "Org.Wordpress.Aztec.IHistoryListenerInvoker")]
    public partial interface IHistoryListener : IJavaObject, IJavaPeerable
    {
        void OnRedo();
        void OnRedoEnabled();
        void OnUndo();
        void OnUndoEnabled();
    }

    /// <summary>
    /// The editor's history: the states before each edit (for undo) and after each undo (for redo).
    /// </summary>
    [Register("org/wordpress/aztec/History", DoNotGenerateAcw = true)]
    public partial class History : Java.Lang.Object
    {
        const int MaxSteps = 100;
        readonly List<ICharSequence> undo = new();
        readonly List<ICharSequence> redo = new();

        /// <summary>
        /// This stub ignores historySize and always caps undo at MaxSteps (100), unlike Aztec's
        /// History, which keeps at most historySize steps.
        /// </summary>
        public History(bool historyEnabled, int historySize) { HistoryEnabled = historyEnabled; }

        public bool HistoryEnabled { get; set; }

        internal IHistoryListener Listener { get; set; }

        public bool UndoValid() => undo.Count > 0;
        public bool RedoValid() => redo.Count > 0;

        public void ClearHistory()
        {
            undo.Clear();
            redo.Clear();
        }

        /// <summary>Keeps the state the text had before an edit; a new edit forgets what could be redone.</summary>
        internal void Record(ICharSequence before)
        {
            if (!HistoryEnabled) return;
            undo.Add(before);
            if (undo.Count > MaxSteps) undo.RemoveAt(0);
            redo.Clear();
            Listener?.OnUndoEnabled();
            Listener?.OnRedoEnabled();
        }

        internal ICharSequence Undo(ICharSequence current)
        {
            if (undo.Count == 0) return null;
            var state = undo[^1];
            undo.RemoveAt(undo.Count - 1);
            redo.Add(current);
            Listener?.OnUndo();
            return state;
        }

        internal ICharSequence Redo(ICharSequence current)
        {
            if (redo.Count == 0) return null;
            var state = redo[^1];
            redo.RemoveAt(redo.Count - 1);
            undo.Add(current);
            Listener?.OnRedo();
            return state;
        }
    }

    /// <summary>The paragraph span of one list: every line it covers is an item.</summary>
    internal sealed class AztecListSpan : Java.Lang.Object
    {
        public AztecListSpan(ITextFormat format) { Format = format; }
        public ITextFormat Format { get; }
    }

    /// <summary>
    /// The rich-text editor: an EditText whose text carries the formatting as spans, read from and written
    /// to HTML. Edits made while the text-changed listener is enabled are kept in History.
    /// </summary>
    [Register("org/wordpress/aztec/AztecText", DoNotGenerateAcw = true)]
    public partial class AztecText : EditText
    {
        static readonly Regex Token = new(@"<(/?)([a-zA-Z][a-zA-Z0-9_]*)([^>]*)>|<!--.*?-->|([^<]+)", RegexOptions.Singleline | RegexOptions.Compiled);
        static readonly Regex Href = new(@"href\s*=\s*(""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        const string CursorTag = "aztec_cursor";

        int textChangedListenerDisabled;
        readonly HistoryWatcher watcher;

        public AztecText(Context context) : base(context) { watcher = new HistoryWatcher(this); Init(); }
        public AztecText(Context context, IAttributeSet attrs) : base(context, attrs) { watcher = new HistoryWatcher(this); Init(); }
        /// <summary>
        /// This stub ignores defStyleAttr and calls the two-argument base constructor, unlike
        /// Android's EditText, which applies the given default style attribute.
        /// </summary>
        public AztecText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { watcher = new HistoryWatcher(this); Init(); }
        protected AztecText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { watcher = new HistoryWatcher(this); Init(); }

        void Init()
        {
            History = new History(true, 100);
            BlockFormatter = new BlockFormatter(this);
            AttachWatcher();
        }

        public History History { get; private set; }
        public BlockFormatter BlockFormatter { get; private set; }
        /// <summary>
        /// This stub only stores InCalypsoMode and LinkTapEnabled below, and nothing reads them. In
        /// Aztec, Calypso mode changes how paragraphs are read from and written to HTML, and
        /// enabling link taps lets a tap on a link act on it.
        /// </summary>
        public bool InCalypsoMode { get; set; } = true;
        public bool IsTextChangedListenerDisabled => textChangedListenerDisabled > 0;
        public bool LinkTapEnabled { get; set; }

        internal IHistoryListener HistoryListener { get => History.Listener; set => History.Listener = value; }

        /// <summary>Whether runs of whitespace in loaded HTML collapse into one space, as a browser shows them.</summary>
        public virtual bool ShouldIgnoreWhitespace() => true;

        public void DisableTextChangedListener() => textChangedListenerDisabled++;
        public void EnableTextChangedListener() => textChangedListenerDisabled = Math.Max(0, textChangedListenerDisabled - 1);

        public override Java.Lang.ICharSequence TextFormatted
        {
            get => base.TextFormatted;
            set
            {
                base.TextFormatted = value;
                AttachWatcher();
            }
        }

        /// <summary>The watcher is a span of the text, so it sees every edit of it, whoever makes it.</summary>
        void AttachWatcher()
        {
            if (watcher == null || EditableText is not { } editable) return;
            editable.SetSpan(watcher, 0, editable.Length(), SpanTypes.InclusiveInclusive);
        }

        /// <summary>Replaces the text with the content of the HTML; this is not an edit of the history.</summary>
        public virtual void FromHtml(string source, bool isInit)
        {
            var text = Parse(source ?? "", ShouldIgnoreWhitespace(), out int cursor);
            DisableTextChangedListener();
            try
            {
                TextFormatted = text;
            }
            finally
            {
                EnableTextChangedListener();
            }
            if (isInit) History.ClearHistory();
            SetSelection(cursor >= 0 ? Math.Min(cursor, Length()) : Length());
        }

        /// <summary>The text as HTML: lines joined by br, lists as ul/ol with one li per line.</summary>
        public virtual string ToPlainHtml(bool withCursorTag)
        {
            var text = EditableText ?? new SpannableStringBuilder(Text);
            return Write(text, withCursorTag ? SelectionEnd : -1);
        }

        public string ToHtml(bool withCursorTag) => ToPlainHtml(withCursorTag);

        public void Undo()
        {
            if (History.Undo(Snapshot()) is { } state) Restore(state);
        }

        public void Redo()
        {
            if (History.Redo(Snapshot()) is { } state) Restore(state);
        }

        ICharSequence Snapshot() => new SpannableStringBuilder(TextFormatted);

        void Restore(ICharSequence state)
        {
            DisableTextChangedListener();
            try
            {
                TextFormatted = new SpannableStringBuilder(state);
            }
            finally
            {
                EnableTextChangedListener();
            }
            SetSelection(Length());
        }

        /// <summary>Keeps the text before each edit the user makes.</summary>
        sealed class HistoryWatcher : Java.Lang.Object, ITextWatcher
        {
            readonly AztecText editor;
            ICharSequence before;

            public HistoryWatcher(AztecText editor) { this.editor = editor; }

            public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
            {
                before = editor.IsTextChangedListenerDisabled || s == null ? null : new SpannableStringBuilder(s);
            }

            public void OnTextChanged(ICharSequence s, int start, int before, int count) { }

            public void AfterTextChanged(IEditable s)
            {
                if (before == null) return;
                var state = before;
                before = null;
                editor.History.Record(state);
            }
        }

        // ---------- HTML to text

        sealed class Open
        {
            public string Tag;
            public Java.Lang.Object Span;
            public int Start;
        }

        static SpannableStringBuilder Parse(string html, bool collapseWhitespace, out int cursor)
        {
            var sb = new SpannableStringBuilder();
            var open = new List<Open>();
            var lists = new Stack<(AztecListSpan Span, int Start)>();
            // Lists are set once the text is complete: a span that ends where text is still appended
            // would grow over it.
            var listRanges = new List<(AztecListSpan Span, int Start, int End)>();
            int items = 0;
            cursor = -1;

            void LineBreak()
            {
                if (sb.Length() > 0 && sb.CharAt(sb.Length() - 1) != '\n') sb.Append('\n');
            }

            foreach (Match m in Token.Matches(html))
            {
                if (m.Groups[4].Success)
                {
                    string text = WebUtility.HtmlDecode(m.Groups[4].Value);
                    if (collapseWhitespace)
                    {
                        text = Regex.Replace(text, @"\s+", " ");
                        if (text == " " && (sb.Length() == 0 || sb.CharAt(sb.Length() - 1) == '\n')) continue;
                    }
                    sb.Append(text);
                    continue;
                }
                if (!m.Groups[2].Success) continue;
                bool closing = m.Groups[1].Value == "/";
                string tag = m.Groups[2].Value.ToLowerInvariant();
                switch (tag)
                {
                    case "br":
                        sb.Append('\n');
                        break;
                    case "p":
                    case "div":
                    case "h1": case "h2": case "h3": case "h4": case "h5": case "h6":
                    case "blockquote":
                        LineBreak();
                        break;
                    case "ul":
                    case "ol":
                        if (!closing)
                        {
                            LineBreak();
                            lists.Push((new AztecListSpan(tag == "ul" ? AztecTextFormat.FormatUnorderedList : AztecTextFormat.FormatOrderedList), sb.Length()));
                            items = 0;
                        }
                        else if (lists.Count > 0)
                        {
                            var (span, start) = lists.Pop();
                            if (sb.Length() > start) listRanges.Add((span, start, sb.Length()));
                            LineBreak();
                        }
                        break;
                    case "li":
                        if (!closing && items++ > 0) LineBreak();
                        break;
                    case CursorTag:
                        if (!closing) cursor = sb.Length();
                        break;
                    default:
                        if (SpanFor(tag, m.Groups[3].Value) is not { } kind) break;
                        if (!closing)
                        {
                            open.Add(new Open { Tag = tag, Span = kind, Start = sb.Length() });
                        }
                        else
                        {
                            int i = open.FindLastIndex(o => o.Tag == tag);
                            if (i < 0) break;
                            var o = open[i];
                            open.RemoveAt(i);
                            if (sb.Length() > o.Start) sb.SetSpan(o.Span, o.Start, sb.Length(), SpanTypes.ExclusiveExclusive);
                        }
                        break;
                }
            }
            foreach (var o in open)
                if (sb.Length() > o.Start) sb.SetSpan(o.Span, o.Start, sb.Length(), SpanTypes.ExclusiveExclusive);
            while (lists.Count > 0)
            {
                var (span, start) = lists.Pop();
                if (sb.Length() > start) listRanges.Add((span, start, sb.Length()));
            }
            foreach (var (span, start, end) in listRanges)
                sb.SetSpan(span, start, end, SpanTypes.ExclusiveInclusive);
            return sb;
        }

        static Java.Lang.Object SpanFor(string tag, string attributes) => tag switch
        {
            "b" or "strong" => new StyleSpan(TypefaceStyle.Bold),
            "i" or "em" or "cite" or "dfn" => new StyleSpan(TypefaceStyle.Italic),
            "u" => new UnderlineSpan(),
            "s" or "strike" or "del" => new StrikethroughSpan(),
            "a" => new URLSpan(HrefOf(attributes)),
            _ => null,
        };

        static string HrefOf(string attributes)
        {
            var m = Href.Match(attributes ?? "");
            if (!m.Success) return "";
            return WebUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value);
        }

        // ---------- Text to HTML

        static string Write(ICharSequence text, int cursor)
        {
            var spanned = text as ISpanned;
            string s = text.ToString();
            var html = new StringBuilder();
            AztecListSpan currentList = null;
            int lineStart = 0;
            bool first = true;
            while (lineStart <= s.Length)
            {
                int lineEnd = s.IndexOf('\n', lineStart);
                if (lineEnd < 0) lineEnd = s.Length;
                var list = spanned?.GetSpans(lineStart, lineEnd, Java.Lang.Class.FromType(typeof(AztecListSpan))).Cast<AztecListSpan>()
                    .FirstOrDefault(l => spanned.GetSpanStart(l) <= lineStart && spanned.GetSpanEnd(l) >= lineEnd && (lineEnd > lineStart || spanned.GetSpanEnd(l) > lineStart));
                if (list != currentList)
                {
                    if (currentList != null) html.Append(currentList.Format == AztecTextFormat.FormatOrderedList ? "</ol>" : "</ul>");
                    if (list != null) html.Append(list.Format == AztecTextFormat.FormatOrderedList ? "<ol>" : "<ul>");
                    currentList = list;
                    first = true;
                }
                if (list != null) html.Append("<li>");
                else if (!first) html.Append("<br>");
                WriteLine(html, spanned, s, lineStart, lineEnd, cursor);
                if (list != null) html.Append("</li>");
                first = false;
                // A trailing newline ends the last line; it does not start an empty one after a list.
                if (lineEnd == s.Length || (lineEnd == s.Length - 1 && list != null)) break;
                lineStart = lineEnd + 1;
            }
            if (currentList != null) html.Append(currentList.Format == AztecTextFormat.FormatOrderedList ? "</ol>" : "</ul>");
            return html.ToString();
        }

        static void WriteLine(StringBuilder html, ISpanned spanned, string s, int start, int end, int cursor)
        {
            var kind = Java.Lang.Class.FromType(typeof(CharacterStyle));
            int position = start;
            while (position < end || (position == start && start == end))
            {
                int next = spanned?.NextSpanTransition(position, end, kind) ?? end;
                var spans = spanned?.GetSpans(position, next, kind).Where(x => spanned.GetSpanStart(x) <= position && spanned.GetSpanEnd(x) >= next && next > position).ToArray() ?? System.Array.Empty<Java.Lang.Object>();
                var tags = new List<(string Open, string Close)>();
                foreach (var span in spans)
                {
                    switch (span)
                    {
                        case StyleSpan { Style: TypefaceStyle.Bold }: tags.Add(("<strong>", "</strong>")); break;
                        case StyleSpan { Style: TypefaceStyle.Italic }: tags.Add(("<em>", "</em>")); break;
                        case StyleSpan { Style: TypefaceStyle.BoldItalic }: tags.Add(("<strong><em>", "</em></strong>")); break;
                        case UnderlineSpan: tags.Add(("<u>", "</u>")); break;
                        case StrikethroughSpan: tags.Add(("<s>", "</s>")); break;
                        case URLSpan url: tags.Add(($"<a href=\"{WebUtility.HtmlEncode(url.URL ?? "")}\">", "</a>")); break;
                    }
                }
                foreach (var t in tags) html.Append(t.Open);
                for (int i = position; i < next; i++)
                {
                    if (i == cursor) html.Append($"<{CursorTag}></{CursorTag}>");
                    char c = s[i];
                    html.Append(c switch { '&' => "&amp;", '<' => "&lt;", '>' => "&gt;", _ => c.ToString() });
                }
                for (int i = tags.Count - 1; i >= 0; i--) html.Append(tags[i].Close);
                if (next <= position) break;
                position = next;
            }
            if (cursor == end && cursor >= 0) html.Append($"<{CursorTag}></{CursorTag}>");
        }
    }

    /// <summary>Ties an editor and its toolbar together.</summary>
    [Register("org/wordpress/aztec/Aztec", DoNotGenerateAcw = true)]
    public partial class Aztec : Java.Lang.Object
    {
        Aztec(AztecText visualEditor, AztecToolbar toolbar, IAztecToolbarClickListener toolbarClickListener)
        {
            VisualEditor = visualEditor;
            Toolbar = toolbar;
            toolbar.SetEditor(visualEditor, null);
            toolbar.SetToolbarListener(toolbarClickListener);
        }

        public static Aztec With(AztecText visualEditor, AztecToolbar toolbar, IAztecToolbarClickListener toolbarClickListener) =>
            new(visualEditor, toolbar, toolbarClickListener);

        public AztecText VisualEditor { get; }
        public IAztecToolbar Toolbar { get; }

        public Aztec SetHistoryListener(IHistoryListener historyListener)
        {
            VisualEditor.HistoryListener = historyListener;
            return this;
        }

        public Aztec SetLinkTapEnabled(bool isLinkTapEnabled)
        {
            VisualEditor.LinkTapEnabled = isLinkTapEnabled;
            return this;
        }
    }
}

namespace Org.Wordpress.Aztec.Formatting
{
    /// <summary>The block formats of the selection: here, the lists.</summary>
    [Register("org/wordpress/aztec/formatting/BlockFormatter", DoNotGenerateAcw = true)]
    public partial class BlockFormatter : Java.Lang.Object
    {
        readonly AztecText editor;

        public BlockFormatter(AztecText editor) { this.editor = editor; }

        public int SelectionStart => editor.SelectionStart;
        public int SelectionEnd => editor.SelectionEnd;

        IEnumerable<AztecListSpan> Lists(ITextFormat format, int start, int end)
        {
            if (editor.EditableText is not { } text) return Enumerable.Empty<AztecListSpan>();
            return text.GetSpans(start, end, Java.Lang.Class.FromType(typeof(AztecListSpan))).Cast<AztecListSpan>().Where(l => l.Format == format);
        }

        /// <summary>Whether a list of the format covers the selection (nesting is not kept here).</summary>
        public bool ContainsList(ITextFormat textFormat, int nestingLevel, int selStart, int selEnd) => Lists(textFormat, selStart, selEnd).Any();

        /// <summary>Ends the list of the format at the cursor: the lines from the cursor's line on are no longer items.</summary>
        public void RemoveBlockStyle(ITextFormat textFormat)
        {
            if (editor.EditableText is not { } text) return;
            int cursor = SelectionStart;
            string s = text.ToString();
            int lineStart = cursor <= 0 ? 0 : s.LastIndexOf('\n', Math.Min(cursor, s.Length) - 1) + 1;
            foreach (var span in Lists(textFormat, cursor, cursor).ToList())
            {
                int start = text.GetSpanStart(span), end = text.GetSpanEnd(span);
                text.RemoveSpan(span);
                if (lineStart > start) text.SetSpan(new AztecListSpan(textFormat), start, lineStart, SpanTypes.ExclusiveInclusive);
                int lineEnd = s.IndexOf('\n', Math.Min(cursor, s.Length));
                if (lineEnd >= 0 && lineEnd + 1 < end) text.SetSpan(new AztecListSpan(textFormat), lineEnd + 1, end, SpanTypes.ExclusiveInclusive);
            }
        }
    }
}

namespace Org.Wordpress.Aztec.Plugins
{
    /// <summary>MediaToolbarButton.MediaToolbarClickListener: told of a click on a plugin's button.</summary>
    [Register("org/wordpress/aztec/plugins/MediaToolbarButton$MediaToolbarClickListener", "", "Org.Wordpress.Aztec.Plugins.IMediaToolbarButtonMediaToolbarClickListenerInvoker")]
    public partial interface IMediaToolbarButtonMediaToolbarClickListener : IJavaObject, IJavaPeerable
    {
        void OnClick(View view);
    }

    /// <summary>A button a plugin adds to the toolbar.</summary>
    [Register("org/wordpress/aztec/plugins/IToolbarButton", "", "Org.Wordpress.Aztec.Plugins.IToolbarButtonInvoker")]
    public partial interface IToolbarButton : IJavaObject, IJavaPeerable
    {
        IToolbarAction Action { get; }
        Context Context { get; }
        void InflateButton(ViewGroup parent);
        bool MatchesKeyShortcut(int keyCode, KeyEvent e);
        void Toggle();
        void ToolbarStateAboutToChange(AztecToolbar toolbar, bool enable);
    }
}

namespace Org.Wordpress.Aztec.Toolbar
{
    public enum ToolbarActionType { InlineStyle = 0, BlockStyle = 1, LineBlock = 2, Other = 3 }

    [Register("org/wordpress/aztec/toolbar/IToolbarAction", "", "Org.Wordpress.Aztec.Toolbar.IToolbarActionInvoker")]
    public partial interface IToolbarAction : IJavaObject, IJavaPeerable
    {
        ToolbarActionType ActionType { get; }
        int ButtonDrawableRes { get; }
        int ButtonId { get; }
        bool IsStylingAction { get; }
        ICollection<ITextFormat> TextFormats { get; }
    }

    [Register("org/wordpress/aztec/toolbar/IAztecToolbarClickListener", "", "Org.Wordpress.Aztec.Toolbar.IAztecToolbarClickListenerInvoker")]
    public partial interface IAztecToolbarClickListener : IJavaObject, IJavaPeerable
    {
        void OnToolbarCollapseButtonClicked();
        void OnToolbarExpandButtonClicked();
        void OnToolbarFormatButtonClicked(ITextFormat format, bool isKeyboardShortcut);
        void OnToolbarHeadingButtonClicked();
        void OnToolbarHtmlButtonClicked();
        void OnToolbarListButtonClicked();
        bool OnToolbarMediaButtonClicked();
    }

    [Register("org/wordpress/aztec/toolbar/IAztecToolbar", "", "Org.Wordpress.Aztec.Toolbar.IAztecToolbarInvoker")]
    public partial interface IAztecToolbar : IJavaObject, IJavaPeerable
    {
        void AddButton(IToolbarButton buttonPlugin);
        void SetEditor(AztecText editor, View sourceEditor);
        void SetToolbarListener(IAztecToolbarClickListener listener);
    }

    /// <summary>A toolbar button that stays pressed while its format applies.</summary>
    [Register("org/wordpress/aztec/toolbar/RippleToggleButton", DoNotGenerateAcw = true)]
    public partial class RippleToggleButton : CompoundButton
    {
        public RippleToggleButton(Context context) : base(context) { }
        public RippleToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// This stub drops defStyleAttr and calls the two-argument CompoundButton constructor, so
        /// the style attribute that Android's three-argument constructor applies is lost.
        /// </summary>
        public RippleToggleButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
    }

    /// <summary>
    /// The formatting bar: the library's layout aztec_format_bar, with the buttons plugins add in its
    /// plugin_buttons row (a click on one toggles its plugin).
    /// </summary>
    [Register("org/wordpress/aztec/toolbar/AztecToolbar", DoNotGenerateAcw = true)]
    public partial class AztecToolbar : FrameLayout, IAztecToolbar
    {
        readonly List<IToolbarButton> plugins = new();

        public AztecToolbar(Context context) : base(context) { Inflate(); }
        public AztecToolbar(Context context, IAttributeSet attrs) : base(context, attrs) { Inflate(); }
        /// <summary>
        /// This stub drops defStyleAttr as well: it calls the two-argument FrameLayout constructor,
        /// so a default style that Android's three-argument form would apply is not used.
        /// </summary>
        public AztecToolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { Inflate(); }

        public AztecText Editor { get; private set; }
        public IAztecToolbarClickListener ToolbarListener { get; private set; }
        public IReadOnlyList<IToolbarButton> ToolbarButtonPlugins => plugins;

        void Inflate()
        {
            int layout = ResourceTable.Identifier("aztec_format_bar", "layout");
            if (layout != 0) LayoutInflater.From(Context).Inflate(layout, this, true);
        }

        /// <summary>
        /// This stub ignores sourceEditor, while Aztec's toolbar keeps it to switch between the
        /// visual editor and the HTML source view.
        /// </summary>
        public void SetEditor(AztecText editor, View sourceEditor) => Editor = editor;

        /// <summary>
        /// In this stub nothing ever calls the stored listener, while Aztec's toolbar reports
        /// clicks on its format, list, heading, HTML and media buttons to it.
        /// </summary>
        public void SetToolbarListener(IAztecToolbarClickListener listener) => ToolbarListener = listener;

        public void AddButton(IToolbarButton buttonPlugin)
        {
            var row = FindViewById(ResourceTable.Identifier("plugin_buttons", "id")) as ViewGroup ?? this;
            buttonPlugin.InflateButton(row);
            plugins.Add(buttonPlugin);
            if (FindViewById(buttonPlugin.Action.ButtonId) is { } button)
                button.Click += (_, _) => buttonPlugin.Toggle();
        }
    }
}

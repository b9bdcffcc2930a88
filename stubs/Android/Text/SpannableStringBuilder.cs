// Stand-in for Android.Text.SpannableStringBuilder, SpannableString and SpannedString (Mono.Android):
// text with spans, kept and moved on edits by the rules that Spanned documents for the span flags,
// with the buffer's input filters and its attached TextWatchers called on every change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
    /// <summary>The spans of one text and the rules for setting, finding and moving them.</summary>
    internal sealed class SpanTable
    {
        internal sealed class Span
        {
            public Java.Lang.Object What = null!;
            public int Start, End;
            public SpanTypes Flags;
            public long Order;
        }

        const int PointMarkMask = 0x33, ExclusiveExclusive = 0x21, Paragraph = 0x33;

        readonly ICharSequence owner;
        readonly List<Span> spans = new();
        readonly Dictionary<Java.Lang.Object, Span> byWhat = new(ReferenceEqualityComparer.Instance);
        long order;

        public SpanTable(ICharSequence owner) { this.owner = owner; }

        Span? Find(Java.Lang.Object? what) => what != null && byWhat.TryGetValue(what, out var s) ? s : null;

        public int StartOf(Java.Lang.Object? what) => Find(what)?.Start ?? -1;
        public int EndOf(Java.Lang.Object? what) => Find(what)?.End ?? -1;
        public SpanTypes FlagsOf(Java.Lang.Object? what) => Find(what)?.Flags ?? 0;

        /// <summary>Attaches the span, or moves it when it is already attached.</summary>
        public void Set(Java.Lang.Object? what, int start, int end, SpanTypes flags, bool enforceParagraph = true)
        {
            if (what == null) throw new NullPointerException("span is null");
            int length = owner.Length();
            if (start > end) throw new IndexOutOfBoundsException($"setSpan ({start} ... {end}) has end before start");
            if (start < 0) throw new IndexOutOfBoundsException($"setSpan ({start} ... {end}) starts before 0");
            if (end > length) throw new IndexOutOfBoundsException($"setSpan ({start} ... {end}) ends beyond length {length}");
            int pm = (int)flags & PointMarkMask;
            if (enforceParagraph && pm == Paragraph)
            {
                CheckParagraph(start, "start", length);
                CheckParagraph(end, "end", length);
            }
            // This zero-length check also runs for SpannableString in this stub, which logs and
            // drops a zero-length EXCLUSIVE_EXCLUSIVE span, whereas Android's SpannableString
            // attaches it.
            if (pm == ExclusiveExclusive && start == end)
            {
                Android.Util.Log.Error("SpannableStringBuilder", "SPAN_EXCLUSIVE_EXCLUSIVE spans cannot have a zero length");
                return;
            }
            // Android's SpannableStringBuilder and SpannableString tell each attached SpanWatcher
            // when a span is added, moved or removed; this table tells no one, in Set, Remove,
            // Clear or Adjust.
            var span = Find(what);
            if (span == null)
            {
                span = new Span { What = what, Order = order++ };
                spans.Add(span);
                byWhat[what] = span;
            }
            span.Start = start;
            span.End = end;
            span.Flags = flags;
        }

        void CheckParagraph(int p, string which, int length)
        {
            if (p != 0 && p != length && owner.CharAt(p - 1) != '\n')
                throw new RuntimeException($"PARAGRAPH span must {which} at paragraph boundary ({p} follows '{owner.CharAt(p - 1)}')");
        }

        public void Remove(Java.Lang.Object? what)
        {
            var span = Find(what);
            if (span == null) return;
            spans.Remove(span);
            byWhat.Remove(span.What);
        }

        public void Clear()
        {
            spans.Clear();
            byWhat.Clear();
        }

        /// <summary>
        /// Whether a span start..end counts for the range qs..qe: it must touch the range, and a span with
        /// text that only touches a non-empty range at one of its ends does not count.
        /// </summary>
        static bool Overlaps(int start, int end, int qs, int qe)
        {
            if (start > qe || end < qs) return false;
            return start == end || qs == qe || (start != qe && end != qs);
        }

        public Java.Lang.Object[] Get(int qs, int qe, Class? kind) => spans
            .Where(s => Overlaps(s.Start, s.End, qs, qe) && Class.Accepts(kind, s.What))
            .OrderByDescending(s => (int)s.Flags & (int)SpanTypes.Priority)
            .ThenBy(s => s.Order)
            .Select(s => s.What)
            .ToArray();

        public int NextTransition(int start, int limit, Class? kind)
        {
            foreach (var s in spans)
            {
                if (!Class.Accepts(kind, s.What)) continue;
                if (s.Start > start && s.Start < limit) limit = s.Start;
                if (s.End > start && s.End < limit) limit = s.End;
            }
            return limit;
        }

        /// <summary>The spans of source over start..end (but not NoCopySpans), clipped, relative to start.</summary>
        public static List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> Slice(ICharSequence? source, int start, int end)
        {
            var list = new List<(Java.Lang.Object, int, int, SpanTypes)>();
            if (source is not ISpanned spanned) return list;
            foreach (var what in spanned.GetSpans(start, end, null))
            {
                if (what is INoCopySpan) continue;
                int s = System.Math.Max(spanned.GetSpanStart(what), start), e = System.Math.Min(spanned.GetSpanEnd(what), end);
                var flags = spanned.GetSpanFlags(what);
                if (s > e || (s == e && ((int)flags & PointMarkMask) == ExclusiveExclusive)) continue;
                list.Add((what, s - start, e - start, flags));
            }
            return list;
        }

        /// <summary>Attaches the sliced spans at offset, leaving spans that are attached already where they are.</summary>
        public void Add(List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> slice, int offset)
        {
            foreach (var (what, s, e, flags) in slice)
                if (Find(what) == null) Set(what, s + offset, e + offset, flags, enforceParagraph: false);
        }

        /// <summary>
        /// Moves the spans after start..end (of a text oldLength long) was replaced by count characters.
        /// An end inside or at the edge of the replaced range goes before the new text when it is a MARK and
        /// after it when it is a POINT; a PARAGRAPH end is a MARK, a POINT at the end of the buffer, and is
        /// pulled on to the next paragraph boundary when the newline it followed is gone. An
        /// EXCLUSIVE_EXCLUSIVE span whose text was all removed is removed.
        /// </summary>
        public void Adjust(int start, int end, int count, int oldLength)
        {
            int delta = count - (end - start);
            foreach (var s in spans.ToArray())
            {
                int flags = (int)s.Flags, fs = (flags >> 4) & 3, fe = flags & 3;
                bool hadText = s.Start < s.End;
                int ns = Move(s.Start, fs), ne = Move(s.End, fe);
                if (fs == 3) ns = ToParagraphBoundary(ns);
                if (fe == 3) ne = ToParagraphBoundary(ne);
                if (ns > ne) ns = ne;
                if ((flags & PointMarkMask) == ExclusiveExclusive && hadText && ns == ne)
                {
                    Remove(s.What);
                    continue;
                }
                s.Start = ns;
                s.End = ne;
            }

            int Move(int p, int flag)
            {
                if (p < start) return p;
                if (p > end) return p + delta;
                bool point = flag == 2 || (flag == 3 && p == oldLength);
                return point ? start + count : start;
            }
        }

        int ToParagraphBoundary(int p)
        {
            int length = owner.Length();
            if (p <= 0 || p >= length || owner.CharAt(p - 1) == '\n') return p;
            for (int i = p; i < length; i++)
                if (owner.CharAt(i) == '\n') return i + 1;
            return length;
        }
    }

    [Register("android/text/SpannableStringBuilder", DoNotGenerateAcw = true)]
    public partial class SpannableStringBuilder : Java.Lang.Object, IEditable, ISpannable, ISpanned, ICharSequence
    {
        static readonly Class watcherClass = Class.FromType(typeof(ITextWatcher));

        readonly StringBuilder text = new();
        readonly SpanTable spans;
        IInputFilter[] filters = System.Array.Empty<IInputFilter>();

        public SpannableStringBuilder() : this((string?)null) { }

        public SpannableStringBuilder(string? text)
        {
            spans = new SpanTable(this);
            this.text.Append(text);
        }

        public SpannableStringBuilder(ICharSequence? text) : this(text, 0, text?.Length() ?? 0) { }

        /// <summary>A copy of text[start..end) with its spans (but not its NoCopySpans).</summary>
        public SpannableStringBuilder(ICharSequence? text, int start, int end)
        {
            spans = new SpanTable(this);
            // A null text gives an empty builder in this stub, while Android's constructor throws
            // NullPointerException on it.
            if (text == null) return;
            string s = text.ToString();
            CheckRange("SpannableStringBuilder", start, end, s.Length);
            this.text.Append(s, start, end - start);
            spans.Add(SpanTable.Slice(text, start, end), 0);
        }

        public char CharAt(int where)
        {
            if (where < 0 || where >= text.Length) throw new IndexOutOfBoundsException($"charAt: {where} is outside 0 ... {text.Length}");
            return text[where];
        }

        public int Length() => text.Length;

        public override string ToString() => text.ToString();

        public ICharSequence SubSequenceFormatted(int start, int end) => new SpannableStringBuilder(this, start, end);

        public string SubSequence(int start, int end)
        {
            CheckRange("subSequence", start, end, text.Length);
            return text.ToString(start, end - start);
        }

        public Java.Lang.Object[] GetSpans(int queryStart, int queryEnd, Class? kind) => spans.Get(queryStart, queryEnd, kind);
        public int GetSpanStart(Java.Lang.Object? what) => spans.StartOf(what);
        public int GetSpanEnd(Java.Lang.Object? what) => spans.EndOf(what);
        public SpanTypes GetSpanFlags(Java.Lang.Object? what) => spans.FlagsOf(what);
        public int NextSpanTransition(int start, int limit, Class? kind) => spans.NextTransition(start, limit, kind);
        public void SetSpan(Java.Lang.Object? what, int start, int end, SpanTypes flags) => spans.Set(what, start, end, flags);
        public void RemoveSpan(Java.Lang.Object? what) => spans.Remove(what);
        public void ClearSpans() => spans.Clear();

        public IInputFilter[] GetFilters() => (IInputFilter[])filters.Clone();
        public void SetFilters(IInputFilter[]? filters) => this.filters = (IInputFilter[]?)filters?.Clone() ?? throw new IllegalArgumentException("filters is null");

        public SpannableStringBuilder Append(char text) => Replace(Length(), Length(), text.ToString());
        public SpannableStringBuilder Append(string? text) => Replace(Length(), Length(), text);
        /// <summary>
        /// A null text appends nothing here, whereas Android's append reads its length and throws
        /// NullPointerException.
        /// </summary>
        public SpannableStringBuilder Append(ICharSequence? text) => Replace(Length(), Length(), text, 0, text?.Length() ?? 0);
        public SpannableStringBuilder Append(ICharSequence? text, int start, int end) => Replace(Length(), Length(), text, start, end);
        public SpannableStringBuilder Insert(int where, string? text) => Replace(where, where, text);
        public SpannableStringBuilder Insert(int where, ICharSequence? text) => Replace(where, where, text, 0, text?.Length() ?? 0);
        public SpannableStringBuilder Insert(int where, ICharSequence? text, int start, int end) => Replace(where, where, text, start, end);
        public SpannableStringBuilder Delete(int start, int end) => Replace(start, end, null, 0, 0);
        public void Clear() => Replace(0, Length(), null, 0, 0);
        public SpannableStringBuilder Replace(int start, int end, string? text) => Replace(start, end, text == null ? null : new Java.Lang.String(text), 0, text?.Length ?? 0);
        public SpannableStringBuilder Replace(int start, int end, ICharSequence? text) => Replace(start, end, text, 0, text?.Length() ?? 0);

        /// <summary>
        /// Replaces start..end with source[sourceStart..sourceEnd) (a null source is empty): the filters may
        /// change what goes in, the spans of the source come along, the spans here move, and the attached
        /// TextWatchers are told before, on and after the change.
        /// </summary>
        public SpannableStringBuilder Replace(int start, int end, ICharSequence? source, int sourceStart, int sourceEnd)
        {
            CheckRange("replace", start, end, text.Length);
            foreach (var filter in filters)
            {
                var replacement = filter.FilterFormatted(source ?? new Java.Lang.String(""), sourceStart, sourceEnd, this, start, end);
                if (replacement != null)
                {
                    source = replacement;
                    sourceStart = 0;
                    sourceEnd = replacement.Length();
                }
            }
            string all = source?.ToString() ?? "";
            CheckRange("replace", sourceStart, sourceEnd, all.Length);
            string inserted = all.Substring(sourceStart, sourceEnd - sourceStart);
            var carried = SpanTable.Slice(source, sourceStart, sourceEnd);
            int before = end - start, after = inserted.Length;
            if (before == 0 && after == 0 && carried.Count == 0) return this;

            var watchers = spans.Get(start, start + before, watcherClass).Cast<ITextWatcher>().ToArray();
            foreach (var watcher in watchers) watcher.BeforeTextChanged(this, start, before, after);

            int oldLength = text.Length;
            text.Remove(start, before).Insert(start, inserted);
            spans.Adjust(start, end, after, oldLength);
            spans.Add(carried, start);

            foreach (var watcher in watchers) watcher.OnTextChanged(this, start, before, after);
            foreach (var watcher in watchers) watcher.AfterTextChanged(this);
            return this;
        }

        IEditable IEditable.Append(char text) => Append(text);
        IEditable IEditable.Append(ICharSequence? text) => Append(text);
        IEditable IEditable.Append(ICharSequence? text, int start, int end) => Append(text, start, end);
        IEditable IEditable.Delete(int st, int en) => Delete(st, en);
        IEditable IEditable.Insert(int where, ICharSequence? text) => Insert(where, text);
        IEditable IEditable.Insert(int where, ICharSequence? text, int start, int end) => Insert(where, text, start, end);
        IEditable IEditable.Replace(int st, int en, ICharSequence? text) => Replace(st, en, text);
        IEditable IEditable.Replace(int st, int en, ICharSequence? source, int start, int end) => Replace(st, en, source, start, end);
        IEditable IEditable.Append(string? text) => Append(text);
        IEditable IEditable.Insert(int where, string? text) => Insert(where, text);
        IEditable IEditable.Replace(int st, int en, string? text) => Replace(st, en, text);

        internal static void CheckRange(string operation, int start, int end, int length)
        {
            if (end < start) throw new IndexOutOfBoundsException($"{operation} ({start} ... {end}) has end before start");
            if (start < 0) throw new IndexOutOfBoundsException($"{operation} ({start} ... {end}) starts before 0");
            if (end > length) throw new IndexOutOfBoundsException($"{operation} ({start} ... {end}) ends beyond length {length}");
        }
    }

    /// <summary>Fixed text with the spans it was made with: what SpannableString and SpannedString share.</summary>
    public abstract partial class SpannableStringInternal : Java.Lang.Object, ISpanned, ICharSequence
    {
        readonly string text;
        private protected readonly SpanTable spans;

        private protected SpannableStringInternal(string operation, ICharSequence? source, int start, int end)
        {
            // A null source gives empty text in this stub, while Android's SpannableString and
            // SpannedString constructors throw NullPointerException on it.
            string s = source?.ToString() ?? "";
            SpannableStringBuilder.CheckRange(operation, start, end, s.Length);
            text = s.Substring(start, end - start);
            spans = new SpanTable(this);
            spans.Add(SpanTable.Slice(source, start, end), 0);
        }

        public char CharAt(int i) => i >= 0 && i < text.Length ? text[i] : throw new StringIndexOutOfBoundsException($"index {i}, length {text.Length}");
        public int Length() => text.Length;
        public override string ToString() => text;
        public abstract ICharSequence SubSequenceFormatted(int start, int end);
        public Java.Lang.Object[] GetSpans(int queryStart, int queryEnd, Class? kind) => spans.Get(queryStart, queryEnd, kind);
        public int GetSpanStart(Java.Lang.Object? what) => spans.StartOf(what);
        public int GetSpanEnd(Java.Lang.Object? what) => spans.EndOf(what);
        public SpanTypes GetSpanFlags(Java.Lang.Object? what) => spans.FlagsOf(what);
        public int NextSpanTransition(int start, int limit, Class? kind) => spans.NextTransition(start, limit, kind);
    }

    /// <summary>Fixed text whose spans can be set and removed.</summary>
    [Register("android/text/SpannableString", DoNotGenerateAcw = true)]
    public partial class SpannableString : SpannableStringInternal, ISpannable
    {
        public SpannableString(string? source) : this(source == null ? null : new Java.Lang.String(source)) { }

        public SpannableString(ICharSequence? source) : this(source, 0, source?.Length() ?? 0) { }

        SpannableString(ICharSequence? source, int start, int end) : base("SpannableString", source, start, end) { }

        /// <summary>Attaches sliced spans as they are, paragraph or not (stand-in only).</summary>
        internal void AddSpans(List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> slice) => spans.Add(slice, 0);

        public override ICharSequence SubSequenceFormatted(int start, int end) => new SpannableString(this, start, end);
        public void SetSpan(Java.Lang.Object? what, int start, int end, SpanTypes flags) => spans.Set(what, start, end, flags);
        public void RemoveSpan(Java.Lang.Object? what) => spans.Remove(what);
    }

    /// <summary>Fixed text with fixed spans.</summary>
    [Register("android/text/SpannedString", DoNotGenerateAcw = true)]
    public sealed partial class SpannedString : SpannableStringInternal
    {
        public SpannedString(ICharSequence? source) : this(source, 0, source?.Length() ?? 0) { }

        SpannedString(ICharSequence? source, int start, int end) : base("SpannedString", source, start, end) { }

        public override ICharSequence SubSequenceFormatted(int start, int end) => new SpannedString(this, start, end);
    }
}

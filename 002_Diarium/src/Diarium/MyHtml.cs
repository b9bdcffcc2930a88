/*
 * Converts between Android styled text and a small HTML body format in both directions. ToHtml
 * walks the text one line at a time and then one style run at a time. It keeps a stack of open
 * tags so that it writes properly nested p/ul/ol/li, strong/em/s/u, colored span and a elements.
 * FromHtml parses the HTML and recurses through the nodes with IterateChildNodes, appending text
 * and attaching spans through ApplySpan and AddSpanToEnd. A highlightFound flag is passed by
 * reference through the whole recursion, and the first search highlight crops the text before it.
 * FromHtml ends the last block with END_OF_BUFFER_MARKER, and ToHtml strips that marker again.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using HtmlAgilityPack;
using MeltaRo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Color = System.Drawing.Color;

namespace Diarium
{
    internal static class MyHtml
    {
        /// <summary>
        /// Zero-width space that FromHtml appends in place of the trailing newline after the last
        /// top-level block; ToHtml removes every occurrence from its output.
        /// </summary>
        public const char END_OF_BUFFER_MARKER = '\u200B';

        /// <summary>
        /// Returns literal HTML body of the complete SpannableStringBuilder. Paragraph spans are warped into a <p></p>.
        /// By using a tag list, a HTML style and parent nested node paradigm is emulated. For example this
        /// Android buffer text span content:
        ///    [bold tag start]A[underlined starts]B[both end; only bold remains]C[bold stops]D
        /// 
        /// will be printed as fully nested HTML <strong>A<u>B</u>C</strong>D", keeping both tags open in context and only 
        /// close as long as they are just directly above which is closing (FILO).
        /// </summary>
        /// <param name="text">A styled Android.Buffer.SpannableStringBuilder.</param>
        /// <returns>HTML body in correct order.</returns>
        public static string ToHtml(this ISpanned text)
        {
            // Declared outside the loop because the for-increment reads it: the next line starts
            // one character past the newline found in this pass.
            int end;

            int length = text.Length();

            // Open tags, innermost on top; CloseTag pops down to a named tag and writes a closing
            // tag for each entry it pops, which keeps the HTML nesting valid.
            Stack<HtmlTag> topmostTags = new();
            // Initial capacity is the plain text length plus 15 percent for markup, e.g. 200
            // characters reserve 230.
            StringBuilder sb = new((int)(length * 1.15));
            // Survives across lines so that consecutive lines under the same list kind share one
            // ul/ol element and only add li elements.
            string? currentListType = null;

            // iterate text to only access spans between styling transitions
            for (int spanLineStart = 0; spanLineStart <= length; spanLineStart = end + 1)
            {
                // Returns -1 when there is no further newline; the last line then runs to the end
                // of the text.
                end = TextUtils.IndexOf(text, '\n', spanLineStart, length);
                if (end < 0) end = length;

                // List spans overlapping this line decide whether the line becomes a p, a ul item
                // or an ol item.
                Java.Lang.Object[] lineSpans = text.GetSpans(spanLineStart, end, ListSpan.JavaClass);
                Java.Lang.Object? orderedListSpan = lineSpans.FirstOrDefault(x => x is OrderedListSpan);
                Java.Lang.Object? unorderedListSpan = lineSpans.FirstOrDefault(x => x is UnorderedListSpan);

                int spanBlockStart = spanLineStart;

                bool isFirstBlock = true;

                while (true)
                {
                    #region text styling

                    // Next offset where a character style span starts or ends, capped at the line
                    // end; each pass handles one run with a constant set of styles.
                    int spanBlockEnd = text.NextSpanTransition(spanBlockStart, end, InlineFormatter.CharacterStyleClass);

                    Java.Lang.Object[] blockStyleSpans = text.GetSpans(spanBlockStart, spanBlockEnd, InlineFormatter.CharacterStyleClass);
                    bool isTextStyleBold = blockStyleSpans.Any(x => x is StyleSpan styleSpan && styleSpan.Style == TypefaceStyle.Bold);
                    bool isTextStyleItalic = blockStyleSpans.Any(x => x is StyleSpan styleSpan && styleSpan.Style == TypefaceStyle.Italic);
                    // Underline, highlight and foreground spans are recognised through
                    // InlineFormatter helpers that also receive the text, not through a plain type
                    // test.
                    bool isTextStyleUnderline = blockStyleSpans.Any(x => InlineFormatter.AsUnderlineSpan(x, text) is not null);
                    bool isTextStyleStrikethrough = blockStyleSpans.Any(x => x is StrikethroughSpan);

                    BackgroundColorSpan? backgroundColorSpan = blockStyleSpans.FirstOrDefault(x => InlineFormatter.AsHighlightSpan(x, text) is not null) as BackgroundColorSpan;
                    // The packed ARGB int of the span becomes a System.Drawing.Color so it can be
                    // compared with the colors stored on open span tags.
                    Color? backgroundColor = backgroundColorSpan is null
                        ? null : Color.FromArgb(backgroundColorSpan.BackgroundColor);

                    ForegroundColorSpan? foregroundColorSpan = blockStyleSpans.FirstOrDefault(x => InlineFormatter.AsForegroundSpan(x, text) is not null) as ForegroundColorSpan;
                    Color? foregroundColor = foregroundColorSpan is null
                        ? null : Color.FromArgb(foregroundColorSpan.ForegroundColor);

                    #endregion

                    // only process first styled block per line
                    if (isFirstBlock)
                    {
                        // GetSpans can report a span that only touches the range; requiring its
                        // end to lie past the block start stops a list that ends right at this
                        // line from claiming it. This flag selects ul.
                        bool isNumberedList = unorderedListSpan is not null && text.GetSpanEnd(unorderedListSpan) > spanBlockStart;
                        bool isParagraph = orderedListSpan is not null && text.GetSpanEnd(orderedListSpan) > spanBlockStart;

                        string htmlStartTag = isNumberedList ? "ul" : isParagraph ? "ol" : "p";
                        // A "p" line always closes the previous element and opens a fresh p, while
                        // a list line reopens only when the list kind changes. CloseTag also
                        // closes any inline tags still open from the previous line. On the first
                        // line currentListType is null, which closes nothing because the stack is
                        // empty.
                        if (htmlStartTag != currentListType || currentListType == "p")
                        {
                            // close previous list
                            CloseTag(currentListType, topmostTags, sb);

                            currentListType = htmlStartTag;
                            OpenTag(currentListType, topmostTags, sb);
                        }

                        if (currentListType != "p")
                        {
                            OpenTag("li", topmostTags, sb);
                        }

                        isFirstBlock = false;
                    }

                    // Runs of zero length or only newlines write no inline tags, although the
                    // line's block tag was already opened above.
                    string text2 = text.SubSequence(spanBlockStart, spanBlockEnd).Trim('\n');
                    if (text2.Length > 0)
                    {
                        // Reconciles the open tags with this run's styles. Closing a tag also pops
                        // every tag above it, so each close restarts the checks to reopen styles
                        // that still apply. Example: bold+underline followed by underline only
                        // closes u and strong, then reopens u, giving
                        // <strong><u>B</u></strong><u>C</u>.
                        while (true)
                        {
                            if (isTextStyleBold)
                            {
                                if (!ContainsTag("strong", topmostTags)) OpenTag("strong", topmostTags, sb);
                            }
                            else if (ContainsTag("strong", topmostTags))
                            {
                                CloseTag("strong", topmostTags, sb);
                                continue;
                            }

                            if (isTextStyleItalic)
                            {
                                if (!ContainsTag("em", topmostTags)) OpenTag("em", topmostTags, sb);
                            }
                            else if (ContainsTag("em", topmostTags))
                            {
                                CloseTag("em", topmostTags, sb);
                                continue;
                            }

                            if (isTextStyleStrikethrough)
                            {
                                if (!ContainsTag("s", topmostTags)) OpenTag("s", topmostTags, sb);
                            }
                            else if (ContainsTag("s", topmostTags))
                            {
                                CloseTag("s", topmostTags, sb);
                                continue;
                            }

                            if (isTextStyleUnderline)
                            {
                                if (!ContainsTag("u", topmostTags)) OpenTag("u", topmostTags, sb);
                            }
                            else if (ContainsTag("u", topmostTags))
                            {
                                CloseTag("u", topmostTags, sb);
                                continue;
                            }

                            // Stack enumeration starts at the top, so this finds the innermost
                            // span carrying a foreground color.
                            var topmostForegroundSpan = topmostTags.FirstOrDefault(x => x.Tag == "span" && x.ForegroundColor is not null);
                            if (topmostForegroundSpan.ForegroundColor is not null
                                && topmostForegroundSpan.ForegroundColor != foregroundColor)
                            {
                                // Closes down to the innermost span element, which may be a
                                // different color span than the one found; the restart rechecks
                                // everything.
                                CloseTag("span", topmostTags, sb);
                                continue;
                            }

                            var topmostBackgroundSpan = topmostTags.FirstOrDefault(x => x.Tag == "span" && x.BackgroundColor is not null);
                            if (topmostBackgroundSpan.BackgroundColor is not null
                                && topmostBackgroundSpan.BackgroundColor != backgroundColor)
                            {
                                CloseTag("span", topmostTags, sb);
                                continue;
                            }

                            // At this point any open color span matches the run. A new span
                            // carries only the colors not already supplied by an enclosing span,
                            // so an inherited color is not repeated.
                            if (foregroundColor is not null && foregroundColor != topmostForegroundSpan.ForegroundColor
                                || backgroundColor is not null && backgroundColor != topmostBackgroundSpan.BackgroundColor)
                            {
                                HtmlTag colorTag = new("span")
                                {
                                    ForegroundColor = topmostForegroundSpan.ForegroundColor == foregroundColor
                                        ? null : foregroundColor,
                                    BackgroundColor = topmostBackgroundSpan.BackgroundColor == backgroundColor
                                        ? null : backgroundColor
                                };

                                OpenTag(colorTag, topmostTags, sb);
                            }

                            var foundUrlSpan = blockStyleSpans.FirstOrDefault(x => x is URLSpan) as URLSpan;
                            if (foundUrlSpan is not null)
                            {
                                // An open link is kept across adjacent runs that both have a URL
                                // span, so the text is not split into several a elements.
                                if (ContainsTag("a", topmostTags))
                                {
                                    break;
                                }

                                // The href is written directly; a plain "a" entry is pushed so
                                // that CloseTag still emits </a>.
                                sb.Append($"<a href=\"{Helper.HtmlEncodeAttribute(foundUrlSpan.URL!)}\">");
                                topmostTags.Push(new HtmlTag("a"));
                            }
                            else if (ContainsTag("a", topmostTags))
                            {
                                CloseTag("a", topmostTags, sb);
                                continue;
                            }

                            break;
                        }

                        // The text is HTML-encoded after all tags for the run are open, so it sits
                        // inside them.
                        sb.Append(Tools.HtmlEncode(text2, false));
                    }

                    // The run reached the line end, so the line is done; otherwise the next run
                    // starts where this one ended.
                    if (spanBlockEnd == end)
                    {
                        break;
                    }

                    spanBlockStart = spanBlockEnd;
                }

                // Closes the list item together with any inline tags still open inside it, so
                // styles never carry over to the next item.
                if (currentListType != "p")
                {
                    CloseTag("li", topmostTags, sb);
                }
            }

            // No pushed tag is null, so passing null pops and closes every remaining tag.
            CloseTag(null, topmostTags, sb);

            if (sb.Length != 0)
            {
                // Drops the marker characters that FromHtml inserted so they never reach the
                // stored HTML.
                return sb.ToString().Replace(END_OF_BUFFER_MARKER.ToString(), "");
            }

            return $"<p></p>";
        }

        /// <summary>
        /// Add tag to builder and tag stack.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="tagStack"></param>
        /// <param name="sb"></param>
        private static void OpenTag(string tag, Stack<HtmlTag> tagStack, StringBuilder sb) => OpenTag(new HtmlTag(tag), tagStack, sb);

        /// <summary>
        /// Add tag to builder and tag stack.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="tagStack"></param>
        /// <param name="sb"></param>
        private static void OpenTag(HtmlTag tag, Stack<HtmlTag> tagStack, StringBuilder sb)
        {
            // The opening markup comes from the tag itself, which lets color spans include their
            // style attribute.
            sb.Append(tag.GetOpenTag());
            tagStack.Push(tag);
        }

        /// <summary>
        /// Close tag in builder and optionally pop tags in list up to the closed tag.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="tagStack"></param>
        /// <param name="sb"></param>
        private static void CloseTag(string? tag, Stack<HtmlTag> tagStack, StringBuilder sb)
        {
            HtmlTag poppedTag;
            // Pops until the named tag has been closed. If the tag is not on the stack, or the
            // name is null, every open tag is closed.
            while (tagStack.TryPop(out poppedTag!))
            {
                sb.Append($"</{poppedTag.Tag}>");
                if (tag == poppedTag.Tag) return;
            }
        }

        /// <summary>
        /// Determine if tag is known to be open.
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        private static bool ContainsTag(string tag, Stack<HtmlTag> tagStack)
        {
            // Searches the whole stack, not just the top, so a style opened further out still
            // counts as active.
            return tagStack.Any(x => x.Tag == tag);
        }

        public static (int start, int finish) GetSpanBounds(this Android.Text.ISpannable editable, Java.Lang.Object span)
        {
            // Android reports -1 for both values when the span is not attached to this text.
            return (editable.GetSpanStart(span), editable.GetSpanEnd(span));
        }

        /// <summary>
        /// Warps an HTML body inside an object of an inheritor of Spannable class and style it.
        /// That way you can get a preview of how will your DiaryEntry look like before applying it.
        /// </summary>
        /// <param name="html">The HTML body to style.</param>
        /// <returns>A spannable.</returns>
        public static SpannableStringBuilder FromHtml(string html, bool printLists = false, bool isSearch = false)
        {
            var ssb = new SpannableStringBuilder();

            // The empty body that ToHtml writes for empty text maps straight back to an empty
            // builder.
            if (html == "<p></p>") return ssb;

            // Outside search, or with the expanded timeline style, the flag starts true, so no
            // highlight ever crops text. In compact search it starts false, and the first
            // highlight crops the text before it.
            bool isExpandedAndroidSearch = !isSearch || Settings.UseExpandedTimelineStyle;

            try
            {
                IterateChildNodes(Helper.ParseHtml(html), ssb, printLists,
                    ref isExpandedAndroidSearch);

                foreach (Java.Lang.Object obj in ssb.GetSpans(0, ssb.Length(), ListSpan.JavaClass))
                {
                    (int start, int end) = ssb.GetSpanBounds(obj);
                    try
                    {
                        // ExclusiveExclusive (0x21) OR InclusiveInclusive (0x12) equals Android's
                        // paragraph flag (0x33). Android throws a RuntimeException when such a
                        // span does not start and end on paragraph boundaries, so each failure is
                        // logged and that span keeps its previous flags.
                        ssb.SetSpan(obj, start, end, SpanTypes.ExclusiveExclusive | SpanTypes.InclusiveInclusive);
                    }
                    catch (Java.Lang.RuntimeException ex)
                    {
                        Tools.LogException(ex, nameof(FromHtml),
                            new Dictionary<string, object>() { ["html"] = html, ["start"] = start, ["end"] = end }, true);
                    }
                }

                InlineFormatter.MergeInlineSpans(ssb);
            }
            catch (Exception ex)
            {
                // On any failure the input HTML is logged and whatever was built so far is
                // returned, so callers always get a builder.
                Tools.LogException(ex, nameof(FromHtml), new Dictionary<string, object>() { ["html"] = html }, true);
            }

            return ssb;
        }

        private static void IterateChildNodes(HtmlNode parentNode, SpannableStringBuilder ssb, bool printLists, ref bool highlightFound)
        {
            // Counts only the li children of this node, giving each ordered item its number and
            // placing newlines between items.
            int listItemCounter = 0;
            foreach (HtmlNode node in parentNode.ChildNodes)
            {
                // An li is handled only directly under ul or ol; anywhere else it and its content
                // are skipped.
                if (node.Name == "li")
                {
                    if (parentNode.Name is "ul" or "ol")
                    {
                        // A newline goes between items but not before the first one, so the list
                        // ends without a trailing newline of its own.
                        if (listItemCounter++ > 0) ssb.Append("\n");
                        // Ordered prefixes are left-padded with U+2000 spaces to four characters,
                        // e.g. item 3 gives one pad plus "3. ", and item 10 gives "10. " with no
                        // padding.
                        if (printLists) ssb.Append(parentNode.Name == "ul" ? "• " : Java.Lang.String.Format("%d. ", listItemCounter).PadLeft(4, '\u2000'));
                        IterateChildNodes(node, ssb, printLists, ref highlightFound);
                    }
                }
                else if (parentNode.Name is not ("ul" or "ol"))
                {
                    if (node.Name is "ul" or "ol")
                    {
                        // A list nested in an item (or after loose text) starts on a line of its own.
                        if (ssb.Length() > 0 && ssb.CharAt(ssb.Length() - 1) != '\n') ssb.Append('\n');
                        int lastTagPositionUntilNewIteration = ssb.Length();

                        // With printed prefixes the list needs no span; otherwise an unordered or
                        // ordered list span marks the lines.
                        ListSpan? listSpan = printLists ? null : node.Name == "ul"
                            ? new UnorderedListSpan() : new OrderedListSpan();
                        // A zero-length inclusive span at the current end grows as the items and
                        // the separator are appended after it.
                        if (listSpan is not null) ssb.SetSpan(listSpan, lastTagPositionUntilNewIteration, lastTagPositionUntilNewIteration, SpanTypes.InclusiveInclusive);

                        IterateChildNodes(node, ssb, printLists, ref highlightFound);

                        // Every block gets a trailing newline except the last top-level node,
                        // which gets the zero-width marker instead. Example: "<p>A</p><p>B</p>"
                        // becomes "A\nB" followed by the marker.
                        ssb.Append(node.NextSibling is not null || node.ParentNode.Name != "#document" ? '\n' : END_OF_BUFFER_MARKER);

                        if (listSpan is not null)
                        {
                            (int start, int end) = ssb.GetSpanBounds(listSpan);
                            // Freezing the span as exclusive stops text appended later from
                            // extending the list; inner code removes only spans carrying these
                            // flags.
                            ssb.SetSpan(listSpan, start, end, SpanTypes.ExclusiveExclusive);
                        }
                    }
                    else if (node.Name == "p")
                    {
                        IterateChildNodes(node, ssb, printLists, ref highlightFound);

                        ssb.Append(node.NextSibling is not null || node.ParentNode.Name != "#document" ? '\n' :
                            END_OF_BUFFER_MARKER);
                    }
                    else if (node is HtmlTextNode htmlTextNode)
                    {
                        ssb.Append(System.Net.WebUtility.HtmlDecode(htmlTextNode.Text));
                    }
                    else if (node.Name == "strong")
                    {
                        ApplySpan(ssb, new StyleSpan(TypefaceStyle.Bold), node, printLists, ref highlightFound);
                    }
                    else if (node.Name == "em")
                    {
                        ApplySpan(ssb, new StyleSpan(TypefaceStyle.Italic), node, printLists, ref highlightFound);
                    }
                    else if (node.Name == "u")
                    {
                        ApplySpan(ssb, new UnderlineSpan(), node, printLists, ref highlightFound);
                    }
                    else if (node.Name == "s")
                    {
                        ApplySpan(ssb, new StrikethroughSpan(), node, printLists, ref highlightFound);
                    }
                    else if (node.Name == "span" && node.Attributes.Contains("highlight"))
                    {
                        int lengthBeforeInnerHighlighter = ssb.Length();

                        // Only the first highlight crops, and only when the flag started false,
                        // i.e. in compact search results.
                        if (!highlightFound)
                        {
                            // avoid clipping headings into search results
                            if (!node.ParentNode.Attributes.Contains("heading"))
                            {
                                int headingLength = Helper.GetHeadingLength(node.OwnerDocument);
                                string body = ssb.ToString();
                                // Searches backward from the end over the characters after the
                                // heading for the last newline, giving -1 if there is none.
                                int clippingIndex = body.LastIndexOf('\n', body.Length - 1, lengthBeforeInnerHighlighter - headingLength);
                                // Keeps at most the last 50 characters before the highlight, or
                                // less if a newline falls inside that window. Example: heading 10,
                                // body 200, last newline at 190, so 10..190 becomes "…" and the
                                // newline is kept.
                                int postCrop = Math.Max(body.Length - 50, clippingIndex);
                                if (postCrop > headingLength)
                                {
                                    // Removes completed list spans in the cropped range; lists
                                    // still being built carry only the inclusive flags, fail this
                                    // test, and stay.
                                    foreach (var ls in ssb.GetSpans(headingLength, postCrop + 1, ListSpan.JavaClass))
                                    {
                                        if (ssb.GetSpanFlags(ls).HasFlag(SpanTypes.ExclusiveExclusive))
                                        {
                                            ssb.RemoveSpan(ls);
                                        }
                                    }
                                    ssb.Replace(headingLength, postCrop, "…");
                                    // The crop changed the length, so the highlight start is read
                                    // again.
                                    lengthBeforeInnerHighlighter = ssb.Length();
                                }
                            }

                            // Set even when the crop was skipped under a heading, so later
                            // highlights never crop.
                            highlightFound = true;
                        }

                        IterateChildNodes(node, ssb, printLists, ref highlightFound);

                        // priority design: when using highlighter and foreground inside, highlighter outside will vanish. if we highlight switch order here and in next condition, we make sure search highlighter always visible
                        AddSpanToEnd(ssb, lengthBeforeInnerHighlighter, new BackgroundColorSpan(Android.Graphics.Color.Yellow), true);
                        AddSpanToEnd(ssb, lengthBeforeInnerHighlighter, new ForegroundColorSpan(Android.Graphics.Color.Black), true);
                    }
                    else if (node.Name == "span" && node.Attributes["style"] is HtmlAttribute htmlAttribute
                        && Helper.TryGetStyleColors(htmlAttribute, out var backgroundHtmlColorText, out var foregroundHtmlColorText, false))
                    {
                        List<Java.Lang.Object> colorSpans = [];
                        if (backgroundHtmlColorText is not null) colorSpans.Add(new BackgroundColorSpan(Tools.GetColor(backgroundHtmlColorText)));
                        if (foregroundHtmlColorText is not null) colorSpans.Add(new ForegroundColorSpan(Tools.GetColor(foregroundHtmlColorText)));

                        // The two paths mirror ApplySpan. Before the first highlight, a crop
                        // inside the children could shift offsets, so a live span is anchored
                        // first and moves with the text. After it, no crop happens, so the saved
                        // start offset stays valid.
                        int lengthBeforeHighlighter = ssb.Length();
                        if (highlightFound)
                        {
                            IterateChildNodes(node, ssb, printLists, ref highlightFound);

                            foreach (var span in colorSpans)
                                AddSpanToEnd(ssb, lengthBeforeHighlighter, span);
                        }
                        else
                        {
                            foreach (var span in colorSpans)
                                ssb.SetSpan(span, lengthBeforeHighlighter, lengthBeforeHighlighter, SpanTypes.InclusiveInclusive);

                            IterateChildNodes(node, ssb, printLists, ref highlightFound);

                            foreach (var span in colorSpans)
                            {
                                (int start, int end) = ssb.GetSpanBounds(span);
                                // Empty elements leave the span at zero length with its inclusive
                                // flags.
                                if (end > start)
                                    ssb.SetSpan(span, start, end, SpanTypes.ExclusiveExclusive);
                            }
                        }
                    }
                    else if (node.Name == "a" && node.Attributes["href"] is HtmlAttribute htmlAttribute2)
                    {
                        ApplySpan(ssb, new URLSpan(System.Net.WebUtility.HtmlDecode(htmlAttribute2.Value)), node, printLists, ref highlightFound);
                    }
                    else
                    {
                        // Unrecognised elements, such as wrapper nodes, contribute only their
                        // children's content.
                        IterateChildNodes(node, ssb, printLists, ref highlightFound);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a node's content in one style span; see the color-span branch for why two paths
        /// exist.
        /// </summary>
        private static void ApplySpan(SpannableStringBuilder ssb, Java.Lang.Object span, HtmlNode node,
            bool printLists, ref bool highlightFound)
        {
            int lengthBeforeOpeningCondition = ssb.Length();
            if (highlightFound)
            {
                IterateChildNodes(node, ssb, printLists, ref highlightFound);
                AddSpanToEnd(ssb, lengthBeforeOpeningCondition, span);
            }
            else
            {
                // A zero-length inclusive span at the end stretches over everything the children
                // append, and still follows the text if a crop happens during recursion.
                ssb.SetSpan(span, lengthBeforeOpeningCondition, lengthBeforeOpeningCondition, SpanTypes.InclusiveInclusive);
                IterateChildNodes(node, ssb, printLists, ref highlightFound);

                (int start, int finish) = ssb.GetSpanBounds(span);
                if (finish > start) ssb.SetSpan(span, start, finish, SpanTypes.ExclusiveExclusive);
            }
        }

        private static void AddSpanToEnd(SpannableStringBuilder ssb, int start, Java.Lang.Object span, bool composing = false)
        {
            int lengthAfterOpeningCondition = ssb.Length();
            // Nothing is attached when the node appended no text. Search highlights additionally
            // carry the Composing flag.
            if (lengthAfterOpeningCondition > start)
                ssb.SetSpan(span, start, lengthAfterOpeningCondition,
                    composing ? (SpanTypes.ExclusiveExclusive | SpanTypes.Composing) : SpanTypes.ExclusiveExclusive);
        }
    }
}

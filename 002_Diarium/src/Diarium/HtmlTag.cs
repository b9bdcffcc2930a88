using MeltaRo;
using Color = System.Drawing.Color;

namespace Diarium
{
    /// <summary>
    /// An element MyHtml.ToHtml has opened: its name and, for a span, the colours it sets. A value
    /// type, so the default (no tag, no colours) stands for "none open".
    /// </summary>
    internal readonly struct HtmlTag
    {
        public HtmlTag(string tag)
        {
            Tag = tag;
            ForegroundColor = null;
            BackgroundColor = null;
        }

        public string Tag { get; }

        public Color? ForegroundColor { get; init; }

        public Color? BackgroundColor { get; init; }

        /// <summary>
        /// The opening tag; a span writes its colours into its style as Helper.TryGetStyleColors reads
        /// them back, e.g. &lt;span style="color:#FF0000;background-color:#FFF59D"&gt;.
        /// </summary>
        public string GetOpenTag()
        {
            List<string> styles = [];
            if (ForegroundColor is Color foreground)
                styles.Add("color:" + foreground.ToHex(foreground.A != 255));
            if (BackgroundColor is Color background)
                styles.Add("background-color:" + background.ToHex(background.A != 255));

            return styles.Count == 0 ? $"<{Tag}>" : $"<{Tag} style=\"{string.Join(";", styles)}\">";
        }

        public override string ToString() => GetOpenTag();
    }
}

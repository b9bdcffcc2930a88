/*
 * Shows a list of DiaryTag items in a RecyclerView. Each row is built in code as a horizontal
 * LinearLayout that holds a checkbox and a dimmed label. OnCreateViewHolder builds the views and
 * passes them, with the click listener, to AddTagViewHolder. OnBindViewHolder hands the holder the
 * item at its position, and OnViewRecycled hands it null so a recycled holder lets go of its item.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.CheckBox;
using Google.Android.Material.TextView;
using MeltaRo;
using System.Collections.Generic;

namespace Diarium {
    internal sealed class AddTagAdapter : RecyclerView.Adapter {
        IList<DiaryTag> items;
        RecyclerViewClickListener listener;
        ViewGroup.MarginLayoutParams container_params;
        LinearLayout.LayoutParams cb_params;
        LinearLayout.LayoutParams text_params;

        public AddTagAdapter(IList<DiaryTag> items, RecyclerViewClickListener listener) {
            this.items = items;
            this.listener = listener;

            // The three layout-parameter objects are created once and shared by every row. -1 and
            // -2 are MATCH_PARENT and WRAP_CONTENT, and the negative 6dp top and bottom margins
            // pull neighbouring rows closer together.
            container_params = new ViewGroup.MarginLayoutParams(-1, -2) { TopMargin = (-6f).DpToPxRounded(), BottomMargin = (-6f).DpToPxRounded() };
            // Width 0 with weight 1 lets the checkbox take all width left over after the label, so
            // a long tag name is cut with an ellipsis instead of pushing the label out.
            cb_params = new LinearLayout.LayoutParams(0, -2, 1f);
            text_params = new LinearLayout.LayoutParams(-2, -2) { MarginEnd = 4f.DpToPxRounded(), MarginStart = 8f.DpToPxRounded() };
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) {
            Context context = parent.Context;

            LinearLayout lay = new LinearLayout(context) { LayoutParameters = container_params };
            // The checkbox takes neither clicks nor focus, so a tap on the row is not consumed by
            // the checkbox itself.
            MaterialCheckBox cb = new MaterialCheckBox(context) { Clickable = false, Focusable = false };
            cb.SetMaxLines(1);
            cb.Ellipsize = TextUtils.TruncateAt.End;

            MaterialTextView textView = new MaterialTextView(context, null, Resource.Attribute.textAppearanceLabelMedium) { Alpha = 0.8f };

            lay.AddView(cb, cb_params);
            lay.AddView(textView, text_params);

            return new AddTagViewHolder(lay, cb, textView, listener);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder h, int position) => (h as AddTagViewHolder).SetContext(items[position]);
        public override void OnViewRecycled(Java.Lang.Object h) {
            base.OnViewRecycled(h);
            (h as AddTagViewHolder).SetContext(null);
        }

        public override int ItemCount => items.Count;
    }
}

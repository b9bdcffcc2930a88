/*
 * Feeds strings to a dropdown without ever narrowing the list by typed text. For Material
 * autocomplete fields that take no typed input, it also highlights the row whose text matches the
 * field. Initialize creates the pass-through filter and, only in that non-editable case,
 * precomputes the color state lists that GetView later applies to the matching row.
 */
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using Google.Android.Material.Color;
using Google.Android.Material.TextField;
using static Android.Graphics.Color;

namespace MeltaRo;

internal class NoFilterArrayAdapter : ArrayAdapter<string>
{
    protected MaterialAutoCompleteTextView autoCompleteTextView;
    Filter filter;
    Android.Graphics.Color simpleItemSelectedColor;
    Android.Content.Res.ColorStateList selectedItemRippleOverlaidColor;
    Android.Content.Res.ColorStateList pressedRippleColor;

    public override Filter Filter => filter;

    public NoFilterArrayAdapter(Android.Views.View textView, IList<string> items) : base(textView.Context, Resource.Layout.textview_autocomplete, items)
    {
        Initialize(textView, items);
    }

    public NoFilterArrayAdapter(Android.Content.Context context, int resource, int textViewResourceId, IList<string> items) : base(context, resource, textViewResourceId, items)
    {
        // Without a view there is no field to compare against, so rows are never highlighted.
        Initialize(null, items);
    }

    public NoFilterArrayAdapter(Android.Views.View textView, int resource, int textViewResourceId, IList<string> items) : base(textView.Context, resource, textViewResourceId, items)
    {
        Initialize(textView, items);
    }

    void Initialize(Android.Views.View textView, IList<string> items)
    {
        filter = new KNoFilter(items);
        // An input type of Null means the field takes no typed text and works as a pick-from-list
        // menu. Only then are selected-row colors prepared.
        if (textView is MaterialAutoCompleteTextView autoCompleteTextView && autoCompleteTextView.InputType == Android.Text.InputTypes.Null)
        {
            this.autoCompleteTextView = autoCompleteTextView;

            // From https://github.com/material-components/material-components-android/blob/2b29a89e76a63ec2ce1b632bd3ac77ef54a9d496/lib/java/com/google/android/material/textfield/ExposedDropdownMenuPopup.java#L88
            simpleItemSelectedColor = new Android.Graphics.Color(autoCompleteTextView.SimpleItemSelectedColor);
            var rippleColor = autoCompleteTextView.SimpleItemSelectedRippleColor;

            var backgroundColorDefaultPair = new[] { Android.Resource.Attribute.StatePressed };
            // The pressed state takes the ripple's pressed color. The empty state set matches
            // everything else and yields transparent.
            pressedRippleColor = new Android.Content.Res.ColorStateList(new int[][] { backgroundColorDefaultPair, new int[] { } },
                new int[] { rippleColor.GetColorForState(backgroundColorDefaultPair, Transparent), (int)Transparent });

            // A negative attribute id requires that state to be absent, so these entries match
            // selected or hovered rows that are not being pressed.
            var rippleOverlayColorSelected = new[] { Android.Resource.Attribute.StateSelected, -Android.Resource.Attribute.StatePressed };
            var rippleOverlayColorHovered = new[] { Android.Resource.Attribute.StateHovered, -Android.Resource.Attribute.StatePressed };

            // Entries are tried in order and the empty set matches anything, so it must stay last.
            // Selected and hovered rows get the ripple color layered over the selected color; all
            // other rows get the plain selected color.
            selectedItemRippleOverlaidColor = new Android.Content.Res.ColorStateList(
                new int[][] { rippleOverlayColorSelected, rippleOverlayColorHovered, new int[] { } },
                new int[]
                {
                    MaterialColors.Layer(simpleItemSelectedColor, rippleColor.GetColorForState(rippleOverlayColorSelected, Transparent)),
                    MaterialColors.Layer(simpleItemSelectedColor, rippleColor.GetColorForState(rippleOverlayColorHovered, Transparent)),
                    (int)simpleItemSelectedColor });
        }
    }

    public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
    {
        var view = base.GetView(position, convertView, parent);
        if (autoCompleteTextView != null)
        {
            // Only the row whose text equals the field's text is highlighted. The else branch
            // clears the background because convertView may be a recycled row that was highlighted
            // earlier.
            if (autoCompleteTextView.Text == GetItem(position))
            {
                ColorDrawable colorDrawable = new ColorDrawable(simpleItemSelectedColor);
                colorDrawable.SetTintList(selectedItemRippleOverlaidColor);
                view.Background = new RippleDrawable(pressedRippleColor, colorDrawable, null);
            }
            else
                view.Background = null;
        }
        return view;
    }

    sealed class KNoFilter : Filter
    {
        IList<string> items;

        public KNoFilter(IList<string> items)
        {
            this.items = items;
        }
        /// <summary>
        /// Every query returns the full list and its count, so typing never hides items.
        /// </summary>
        protected override FilterResults PerformFiltering(Java.Lang.ICharSequence arg0) => new FilterResults { Values = items as Java.Lang.Object, Count = items.Count };
        protected override void PublishResults(Java.Lang.ICharSequence arg0, FilterResults arg1)
        {
        }
    }
}

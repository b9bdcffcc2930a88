/*
 * Shows one DiaryTag as a list row, with its value and selection in a check box and its occurrence
 * count in a text view. The count is coloured with the tag's own colour, or with the text view's
 * original colour when the tag has none. The holder subscribes to the bound tag's PropertyChanged,
 * so the row redraws itself whenever that tag changes.
 */
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using MeltaRo;
using System.ComponentModel;

namespace Diarium;

internal sealed class AddTagViewHolder : ClickableViewHolder
{
	private readonly CheckBox checkBox;
	private readonly TextView text;

	private DiaryTag _tag;
	/// <summary>
	/// Captured once at construction, so a recycled row whose new tag has no colour goes back to
	/// the theme colour instead of keeping the previous tag's colour.
	/// </summary>
	private readonly ColorStateList defaultColor;

	public AddTagViewHolder(View itemView, CheckBox checkBox, TextView text, RecyclerViewClickListener listener) : base(itemView, listener, true)
	{
		this.checkBox = checkBox;
		this.text = text;
		defaultColor = this.text.TextColors;
	}

	/// <summary>
	/// Unsubscribes from the old tag before subscribing to the new one, so a recycled holder stops
	/// reacting to the tag it showed before. Passing null only detaches and leaves the views
	/// showing the old values.
	/// </summary>
	public void SetContext(DiaryTag tag)
	{
		if (_tag is not null)
		{
			_tag.PropertyChanged -= Tag_PropertyChanged;
		}

		_tag = tag;

		if (_tag is not null)
		{
			_tag.PropertyChanged += Tag_PropertyChanged;
		}

		if (_tag is not null)
		{
			Tag_PropertyChanged(null, null);
		}
	}

	private void Tag_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		checkBox.Text = _tag.Value;
		checkBox.Checked = _tag.Selected;
		text.Text = _tag.Occurrences.ToString();

		if (_tag.Color is not null)
		{
			text.SetTextColor(_tag.PlatformColor);
			return;
		}

		text.SetTextColor(defaultColor);
	}
}

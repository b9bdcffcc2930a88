/*
 * Lists location suggestions, each row showing a suggestion's main text and, when it has one, its
 * secondary text beneath.
 */
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Diarium
{
	sealed class LocationsAdapter : MeltaRo.NoFilterArrayAdapter
	{
		/// <summary>
		/// Same order as the main-text list given to the base adapter, so one position indexes
		/// both.
		/// </summary>
		private System.Collections.Generic.IList<AutocompleteSuggestion> suggestions;

		// Rows are the framework's two-line item: main text in text1, secondary text in text2.
		public LocationsAdapter (View textView, System.Collections.Generic.IList<AutocompleteSuggestion> suggestions)
			: base (textView, Android.Resource.Layout.SimpleListItem2, Android.Resource.Id.Text1, suggestions.Select (x => x.mainText).ToList ())
		{
			this.suggestions = suggestions;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			// The base adapter fills text1 with the main text.
			View view = base.GetView (position, convertView, parent);
			TextView line2 = view.FindViewById (Android.Resource.Id.Text2).JavaCast <TextView> ();
			AutocompleteSuggestion suggestion = this.suggestions [position];
			line2.Visibility = MeltaRo.Tools.SetVisible (suggestion.hasSecondaryLine);
			line2.Text = suggestion.secondaryText;
			// Main text gets one line beside a second line, otherwise up to three.
			view.FindViewById (Android.Resource.Id.Text1).JavaCast <TextView> ().SetMaxLines (suggestion.hasSecondaryLine ? 1 : 3);
			return view;
		}
	}
}

/*
 * Builds a dialog for tagging people on the current diary entry: typed or tapped names move person
 * tags from a suggestion list into a chosen list, and OK saves the chosen list. Both lists are
 * observable collections whose change events are forwarded to their RecyclerView adapters, so each
 * list view follows every move. AddContact is the one path for committing text, and it is reached
 * from the Enter key, the dropdown, the start icon, a tapped suggestion and the OK button. The
 * autocomplete dropdown is rebuilt from the current suggestions whenever the text length changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using Google.Android.Flexbox;
using MeltaRo;
using static Android.Views.View;
using StringComparison = System.StringComparison;
using TextChangedEventArgs = Android.Text.TextChangedEventArgs;

namespace Diarium
{
	public class AddPeopleDialog : AndroidX.Fragment.App.DialogFragment, IOnClickListener
	{
		private AutoCompleteTextView autoComplete;
        private MaxHeightRecyclerView addPeopleList;
		private MaxHeightRecyclerView selectedPeopleList;
		private SortedObservableCollection<DiaryTag> suggestions = new SortedObservableCollection<DiaryTag>();
		private ObservableCollection<DiaryTag> contactChosen = new ObservableCollection<DiaryTag>();

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.AddPeopleDialog, null);
			addPeopleList = view.FindViewById<MaxHeightRecyclerView>(Resource.Id.add_people_list);
			addPeopleList.SetLayoutManager(new FlexboxLayoutManager(Context));
			selectedPeopleList = view.FindViewById<MaxHeightRecyclerView>(Resource.Id.selected_people_list);
			selectedPeopleList.SetLayoutManager(new FlexboxLayoutManager(Context));

			autoComplete = view.FindViewById<AutoCompleteTextView>(Resource.Id.people_input);
			// A threshold of 0 lets the dropdown open before any character is typed.
			autoComplete.Threshold = 0;
			autoComplete.EditorAction += AutoComplete_EditorAction;
			autoComplete.TextChanged += AutoComplete_TextChanged;
			autoComplete.ItemClick += (se, ev) => AddContact();

			addPeopleList.SetAdapter(new TagListAdapter(suggestions, new RecyclerClickActionListener(this, Select_ItemClick)));
			selectedPeopleList.SetAdapter(new TagListAdapter(contactChosen, new RecyclerClickActionListener(this, Selected_ItemClick)));
			
			// Subscribed before InitTagSuggestions fills the suggestions, so that first population
			// reaches the adapter.
			contactChosen.CollectionChanged += CollectionChanged;
			suggestions.CollectionChanged += CollectionChanged;
			
			Helper.InitTagSuggestions((Activity as DetailsActivity).Entry, suggestions, DiaryTagType.Person);

			view.FindViewById<TextInputLayout>(Resource.Id.outlined_text_field).SetStartIconOnClickListener(this);
			// ToList takes a snapshot of the names, so later moves between the lists reach the
			// dropdown only when TextChanged rebuilds it.
			autoComplete.Adapter = new NoFilterArrayAdapter(Activity, Resource.Layout.AutoCompleteRow, Android.Resource.Id.Text1,
				suggestions.Select(x => x.Value).ToList());

			Tools.FocusTextView(autoComplete);
			
			return new MaterialAlertDialogBuilder(Activity)
			        .SetBackgroundInsetTop(0)
			        .SetTitle(Resource.String.select_people)
				    .SetView(view)
				    .SetNegativeButton(Android.Resource.String.Cancel, (se, ev) => { })
				    .SetPositiveButton(Resource.String.ok, (se, ev) => 
					{ 
						// Commits any text still in the field first, so a typed name is kept when
						// OK is pressed right away.
						AddContact(); 
						DatabaseHelper.SaveTags((Activity as DetailsActivity).Entry, contactChosen.ToList());
					})
				    .Create();
		}

		private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// The sender is compared by reference to pick which list's adapter to notify.
			RecyclerView.Adapter adapter = (sender == suggestions ? addPeopleList : selectedPeopleList).GetAdapter();
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				adapter.NotifyItemInserted(e.NewStartingIndex);
			}
			else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				adapter.NotifyItemRemoved(e.OldStartingIndex);
			}
			else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
			{
				adapter.NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
			}
			else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
			{
				adapter.NotifyDataSetChanged();
			}
		}

		private void Select_ItemClick(object sender, RecyclerClickEventArgs e)
		{
			autoComplete.Text = suggestions[e.Position].Value;
			AddContact();
		}

		private void Selected_ItemClick(object sender, RecyclerClickEventArgs e)
		{
			// The tag is read and returned to suggestions before RemoveAt; removing first would
			// shift the index and return the wrong tag or run past the end.
			suggestions.Add(contactChosen[e.Position]);
			contactChosen.RemoveAt(e.Position);
		}


		private void AutoComplete_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Skips edits that keep the length the same, such as replacing one character with
			// another.
			if (e.BeforeCount == e.AfterCount)
			{
				return;
			}
			
			// Case-insensitive substring match on tag values, with null values left out; e.g.
			// typing "an" over Anna and Ben keeps only Anna. Empty text gives an empty list here.
			var filtered = autoComplete.Text.Length > 0 ? suggestions.Select(x => x.Value).Where(x => x?.Contains(autoComplete.Text, StringComparison.OrdinalIgnoreCase) ?? false).ToList() : new System.Collections.Generic.List<string>();
			// Empty text shows every suggestion, while non-empty text with no match shows an empty
			// dropdown.
			autoComplete.Adapter = new NoFilterArrayAdapter(Activity, Resource.Layout.AutoCompleteRow, Android.Resource.Id.Text1,
				filtered.Count > 0 || autoComplete.Text.Length > 0 ? filtered : suggestions.Select(x => x.Value).ToList());
		}

		private void AutoComplete_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			if (Tools.EnterClicked(e))
			{
				AddContact();
				// Marking the event handled stops the default editor action from also running.
				e.Handled = true;
			}
		}

		private void AddContact()
		{
			// Only spaces are trimmed, so "  Bob " becomes "Bob" but tabs or newlines stay.
			string text = autoComplete.Text.Trim(' ');
			if (text.Length > 0)
			{
				var tag = suggestions.FirstOrDefault(x => x.IsSameAs(text));
				// A new tag is made only when the name matches neither a suggestion nor an already
				// chosen tag; repeating a chosen name leaves tag null and adds nothing.
				if (tag == null && contactChosen.All(x => !x.IsSameAs(text)))
				{
					tag = DiaryTag.New(text, DiaryTagType.Person);
				}

				if (tag != null)
				{
					contactChosen.Add(tag);
					suggestions.Remove(tag);
				}
			}

			// Cleared even when nothing was added; clearing non-empty text fires TextChanged,
			// which restores the full dropdown.
			autoComplete.Text = string.Empty;
		} 

		public void OnClick(View v)
		{
			// Handles taps on the text field's start icon, registered in OnCreateDialog.
			AddContact();
		}
	}
}

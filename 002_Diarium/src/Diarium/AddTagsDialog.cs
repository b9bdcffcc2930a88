/*
 * Lets the user select, unselect and create tags of one DiaryTagType for the hosting
 * DetailsActivity's entry. A sorted observable collection of suggestions feeds both the recycler
 * list and the autocomplete dropdown. Each selection change is applied to the entry at once,
 * raises a property change on the tag, and moves the tag with RearrangeItem so selected tags stay
 * on top. Typed text that matches no existing tag, ignoring case, creates a new tag of the
 * dialog's type. The entry field is set in OnResume, so the selection handlers rely on the
 * fragment having resumed.
 */
using System.Collections.Specialized;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Button;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;
using static MeltaRo.Localized;
using static MeltaRo.Tools;
using RecyclerViewHolder = AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;

namespace Diarium;

/// <summary>
/// Opens a dialog for adding and removing tags for the entry.
/// </summary>
internal sealed class AddTagsDialog : AndroidX.Fragment.App.DialogFragment, RecyclerViewClickListener
{
	/// <summary>
	/// Read from the fragment arguments in OnCreateDialog, so the type is restored when the dialog
	/// is recreated.
	/// </summary>
	DiaryTagType type;
	MaterialAutoCompleteTextView autoComplete;
	MaterialButton addBtn;
	TextInputLayout inputLayout;
	SortedObservableCollection<DiaryTag> tags;
	DiaryEntry entry;

	public static AddTagsDialog NewInstance(DiaryTagType type) =>
		new() { Arguments = new Bundle(1).WithInt("type", (int)type) };

	public override Dialog OnCreateDialog(Bundle savedInstanceState)
	{
		type = (DiaryTagType)Arguments.GetInt("type");

		// Use from inflater so that DynamicColors are applied.
		View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.simple_recyclerview, null);
		inputLayout = view.FindViewById<TextInputLayout>(Resource.Id.input_layout);
		inputLayout.Hint = L(type == DiaryTagType.Passive ? Resource.String.type_a_passive : Resource.String.type_a_tag);
		MaterialButton sortBtn = view.FindViewById<MaterialButton>(Resource.Id.sort_btn);
		addBtn = view.FindViewById<MaterialButton>(Resource.Id.add_btn);

		addBtn.Click += delegate { AddTag(); };
		sortBtn.Click += delegate
		{
			// Each item goes through RearrangeItem again under the new sort order. ToList takes a
			// copy because rearranging changes the collection being enumerated.
			Helper.ShowTagSortingMenu(sortBtn, () => tags.ToList().ForEach(tags.RearrangeItem));
		};
		addBtn.Checkable = sortBtn.Checkable = false;

		// Set suggested values for the text field.
		autoComplete = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.auto_complete_tv);
		autoComplete.Threshold = 0; // Start showing suggestions after 0 characters typed.
		autoComplete.TextChanged += AutoComplete_TextChanged;
		// Matches the picked suggestion by exact, case-sensitive text. If nothing matches,
		// SelectTag receives null and does nothing.
		autoComplete.ItemClick += delegate { SelectTag(tags.FirstOrDefault(x => x.Value == autoComplete.Text)); };
		autoComplete.EditorAction += AutoComplete_EditorAction;

		// Initialize tags list.
		tags = Helper.InitTagSuggestions((Activity as DetailsActivity).Entry, type, dimEntryTagsAndEvents: true);
		MaxHeightRecyclerView tagView = view.FindViewById<MaxHeightRecyclerView>(Resource.Id.recyclerview);
		tagView.SetAdapter(new AddTagAdapter(tags, this));
		tags.CollectionChanged += new NotifyCollectionChangedEventHandler((_, e) =>
		{
			// The offset is read before the change is applied. If the list was at the top, it is
			// scrolled back to the top, so a tag that moves to the top stays in view.
			int scrollPosition = tagView.ComputeVerticalScrollOffset();
			HandleCollectionChange(e, tagView);

			// Reset scroll position if/when the first item changes its position.
			if (scrollPosition == 0)
			{
				tagView.ScrollToPosition(0);
			}
		});

		FocusTextView(autoComplete);

		// Done also adds any text still in the field. Cancel keeps selections already made,
		// because each one was applied to the entry when it was made.
		return SetNegativeButton(new MaterialAlertDialogBuilder(Activity)
			.SetTitle(type == DiaryTagType.Passive ? Resource.String.passive_activities : Resource.String.tags)
			.SetView(view), Resource.String.cancel)
			.SetPositiveButton(Resource.String.done, (_, _) => AddTag())
			.Create();
	}

	public override void OnResume()
	{
		base.OnResume();
		RegisterDialogPaddingListener(Dialog);

		// Set here rather than in OnCreateDialog. SelectTag and OnItemClick need this to have run
		// first.
		entry = (Activity as DetailsActivity).Entry;
	}

	/// <summary>
	/// Select a DiaryTag from given value for an entry.
	/// </summary>
	private void SelectTag(DiaryTag tag)
	{
		if (tag == null)
		{
			return;
		}

		// The flag is set before the entry is updated and the row is refreshed. Clearing the text
		// then fires TextChanged, which disables the add button and empties the suggestions.
		tag.Selected = true;
		entry.AddTags([tag]);
		tag.RaisePropertyChanged();
		tags.RearrangeItem(tag); // Reorder selected items at the top.
		autoComplete.Text = "";
	}

	private void AutoComplete_EditorAction(object sender, TextView.EditorActionEventArgs e)
	{
		if (!EnterClicked(e))
		{
			return;
		}

		// Marking the action handled keeps the keyboard from also running its default action.
		e.Handled = true;

		if (string.IsNullOrWhiteSpace(autoComplete.Text))
		{
			// Dismiss dialog if field is empty.
			DismissAllowingStateLoss();
			return;
		}

		AddTag();
	}

	private void AddTag()
	{
		string value = autoComplete.Text;
		if (string.IsNullOrWhiteSpace(value))
		{
			return;
		}

		// A case-insensitive lookup makes "work" select an existing "Work" tag instead of adding a
		// duplicate.
		DiaryTag tag = tags.FirstOrDefault(x => x.Value.Equals(value, StringComparison.OrdinalIgnoreCase));
		if (tag == null)
		{
			tags.Add(tag = DiaryTag.New(value, type)); // New type tag.
		}

		SelectTag(tag);
	}

	public void OnItemClick(RecyclerViewHolder viewHolder, int position)
	{
		DiaryTag tag = tags[position];
		// Clicking a row toggles the tag: it is added to the entry if it is now selected, and
		// removed otherwise.
		tag.Selected = !tag.Selected; // Invert selection.
		if (tag.Selected)
		{
			entry.AddTags([tag]);
		}
		else
		{
			entry.RemoveTag(tag);
		}

		tag.RaisePropertyChanged();
		tags.RearrangeItem(tag); // Reorder selected items at the top.
	}

	private void AutoComplete_TextChanged(object sender, TextChangedEventArgs e)
	{
		// Empty or whitespace-only text disables adding and skips the suggestion lookup.
		addBtn.Enabled = !string.IsNullOrWhiteSpace(autoComplete.Text);
		string[] suggestions = addBtn.Enabled ?
			Helper.GetTagSuggestions(tags, autoComplete.Text).Select(x => x.Value).ToArray() :
			[];

		// The clear icon shows when there is nothing to suggest, and the dropdown icon otherwise.
		inputLayout.EndIconMode = suggestions.Length == 0
			? TextInputLayout.EndIconClearText
			: TextInputLayout.EndIconDropdownMenu;

		// A new adapter is set on every text change, holding the list already filtered by
		// GetTagSuggestions.
		autoComplete.Adapter = new NoFilterArrayAdapter(autoComplete, suggestions);
	}
}

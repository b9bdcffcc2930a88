/*
 * Runs a bottom-sheet dialog that collects export settings and writes the diary to a file that is
 * either saved to a user-chosen location or shared. All choices go into one static ExportOptions
 * object, so its values outlive a single dialog instance; only the date range is written to and
 * read back from the saved instance state. The Save and Share buttons both go through Export,
 * which loads the entries and names the file. Saving then waits for the file-creation result
 * before writing through ExportToUrl, while sharing writes a temp file first and then hands its
 * URI to the share sheet.
 */
using System.Collections.Specialized;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Flexbox;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Chip;
using Google.Android.Material.DatePicker;
using Google.Android.Material.TextField;
using Java.Lang;
using MeltaRo;

namespace Diarium;

/// <summary>
/// Also serves as the click listener for the filter-tag list, whose taps open the add-tag or
/// remove-tag popup in OnItemClick.
/// </summary>
sealed class ExportDialog : BottomSheetDialogFragment, RecyclerViewClickListener
{
	/// <summary>
	/// Static, so it is shared by every dialog instance and survives a recreated fragment while the
	/// process lives.
	/// </summary>
	static ExportOptions? options;
	MaterialAutoCompleteTextView? formatBox;
	AndroidX.Activity.Result.ActivityResultLauncher? createFileLauncher;
	RecyclerView? tagList;

	public static void Show(DiaryEntry? entry = null)
	{
		if (Tools.RunningActivity is not FragmentActivity activity) return;

		// Passes ticks 0 when no entry is given; OnCreateDialog reads 0 as "export every date".
		Tools.ShowAllowStateLoss(new ExportDialog { Arguments = new Android.OS.Bundle().WithLong("entryTicks", entry?.DiaryEntryId.Ticks ?? 0) },
			activity.SupportFragmentManager, "export");
	}

	public override Android.App.Dialog OnCreateDialog(Bundle? savedInstanceState)
	{
		var dialog = new BottomSheetDialog(Context!);

		dialog.SetContentView(Resource.Layout.export);

		// Opens fully expanded and skips the collapsed state, so the sheet is either fully shown
		// or dismissed.
		dialog.Behavior.State = Google.Android.Material.BottomSheet.BottomSheetBehavior.StateExpanded;
		dialog.Behavior.SkipCollapsed = true;

		var contentScroller = dialog.FindViewById(Resource.Id.contentScroller)!;
		AndroidX.Core.View.ViewCompat.SetOnApplyWindowInsetsListener(
			dialog.FindViewById(Resource.Id.dragScroller)!,
			new WindowInsetsListener((view, insets) =>
			{
				// The drag area takes the left, top and right insets and the scrolling content
				// takes the bottom one, so nothing sits under the system bars.
				view.SetPadding(insets.Left, insets.Top, insets.Right, 0);
				contentScroller.SetPadding(0, 0, 0, insets.Bottom);
			}, true));

		if (savedInstanceState != null)
		{
			// On restore the static options may already exist, keeping its other fields; only
			// Start and End come back from the bundle, falling back to the full entry range.
			options ??= new();
			options.Start = new DateTime(savedInstanceState.GetLong("start", DatabaseHelper.MinEntryDate.Ticks));
			options.End = new DateTime(savedInstanceState.GetLong("end", DatabaseHelper.MaxEntryDate.Ticks));
		}
		else
		{
			long entryTicks = Arguments!.GetLong("entryTicks");
			// A fresh dialog sets both ends of the range to the given entry's date, e.g. ticks for
			// a single day give a one-day range.
			options = new ExportOptions
			{
				Start = entryTicks != 0 ? new DateTime(entryTicks) : DatabaseHelper.MinEntryDate,
				End = entryTicks != 0 ? new DateTime(entryTicks) : DatabaseHelper.MaxEntryDate
			};
		}

		// Set up the export type buttons
		var exportTypesList = dialog.FindViewById<ChipGroup>(Resource.Id.exportTypesList!)!;

		// Each chip stores its index in Tag, and the click handler reads it back to set the
		// matching DataFlags slot.
		for (int i = 0; i < options.DataTitles!.Count; i++)
		{
			var chip = new Chip(exportTypesList.Context)
			{
				Tag = i,
				Text = options.DataTitles[i]
			};
			chip.Checked = options.DataFlags![i];
			// By the time Click fires the chip has already toggled, so Checked holds the new
			// state.
			chip.Click += (s, _) => options.DataFlags[(int)(s as Chip)!.Tag!] = chip.Checked;
			exportTypesList.AddView(chip);
		}

		var separateFilesBox = dialog.FindViewById<Android.Widget.CheckBox>(Resource.Id.separateFilesBox)!;
		separateFilesBox.Checked = options.SeparateFiles;
		separateFilesBox.CheckedChange += (_, e) => options.SeparateFiles = e.IsChecked;

		var separateMediaFilesBox = dialog.FindViewById<Android.Widget.CheckBox>(Resource.Id.separateMediaFilesBox)!;
		separateMediaFilesBox.Checked = options.SeparateMediaFiles;
		separateMediaFilesBox.CheckedChange += (_, e) => options.SeparateMediaFiles = e.IsChecked;

		// Set up the date range picker
		dialog.FindViewById<TextInputLayout>(Resource.Id.dateRangePickerLayout)!.Hint = Localized.L(Resource.String.dateRange) + " - " + Localized.L(Resource.String.optional);

		var dateRangePicker = dialog.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.dateRangePicker)!;
		dateRangePicker.Text = options.Start.ToMediumDateStringFixed() + " - " + options.End.ToMediumDateStringFixed();

		dateRangePicker.Click += (_, _) =>
		{
			var picker = MaterialDatePicker.Builder
					.DateRangePicker()
					.SetSelection(new AndroidX.Core.Util.Pair(options.Start.ToAndroidMillis(), options.End.ToAndroidMillis()))
					.SetCalendarConstraints(new CalendarConstraints.Builder()
						.SetFirstDayOfWeek((int)Settings.FirstDayOfWeek + 1)
						.SetStart(DatabaseHelper.MinEntryDate.ToAndroidMillis())
						.SetEnd(DatabaseHelper.MaxEntryDate.ToAndroidMillis())
						.Build())
					.Build();

			// Only a confirmed selection updates the options and the shown text; cancelling the
			// picker leaves the previous range.
			picker.AddOnPositiveButtonClickListener(new DatePickerResultListener((start, end) =>
			{
				options.Start = start;
				options.End = end;
				dateRangePicker.Text = start.ToMediumDateStringFixed() + " - " + end.ToMediumDateStringFixed();
			}));
			picker.Show(ChildFragmentManager, picker.ToString());
		};

		formatBox = dialog.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.formatBox)!;

		formatBox.SetText(ExportHelper.ExportFormats[Settings.ExportFormat], false);
		formatBox.Adapter = new NoFilterArrayAdapter(formatBox, ExportHelper.ExportFormats);
		// The chosen format index is written straight to Settings, and Export maps that index to a
		// file extension.
		formatBox.ItemClick += (_, e) => Settings.ExportFormat = e.Position;

		tagList = dialog.FindViewById<RecyclerView>(Resource.Id.tagList);
		// The adapter is given the live FilterTags collection, and the CollectionChanged handler
		// below keeps the list in sync when tags are added or removed.
		tagList.SetAdapter(new TagListAdapter(options.FilterTags, this));
		tagList.SetLayoutManager(new FlexboxLayoutManager(Activity));

		tagList.Visibility = Tools.SetVisible(options.FilterByTags);

		options.FilterTags.CollectionChanged += FilterTagsOnCollectionChanged;

		var filterByTagsBox = dialog.FindViewById<Android.Widget.CheckBox>(Resource.Id.filterByTagsBox)!;
		filterByTagsBox.Checked = options.FilterByTags;

		filterByTagsBox.CheckedChange += (_, e) =>
		{
			options.FilterByTags = e.IsChecked;
			tagList.Visibility = Tools.SetVisible(e.IsChecked);
		};

		dialog.FindViewById<Android.Widget.Button>(Resource.Id.saveBtn)!.Click += (_, _) => Export(0);
		dialog.FindViewById<Android.Widget.Button>(Resource.Id.shareBtn)!.Click += (_, _) => Export(1);

		// Registered while the dialog is built, so the launcher exists before Save can be tapped.
		createFileLauncher = RegisterForActivityResult(
			new AndroidX.Activity.Result.Contract.ActivityResultContracts.StartActivityForResult(),
			new ActivityResultCallback(async result =>
			{
				if (result.ResultCode != (int)Android.App.Result.Ok) return;
				using var outStream = Context!.ContentResolver!.OpenOutputStream(result.Data!.Data!);
				// Entries are loaded again only if they were cleared in the meantime.
				if (options.Entries == null) await options.LoadEntries();
				await ExportToUrl(outStream).ConfigureAwait(false);
			}));

		return dialog;
	}

	public override void OnSaveInstanceState(Bundle outState)
	{
		base.OnSaveInstanceState(outState);
		// Only the date range is saved; the other option fields rely on the static object staying
		// alive.
		outState.PutLong("start", options!.Start.Ticks);
		outState.PutLong("end", options.End.Ticks);
		// It's complicated and not worth it to save settings in the other fields of ExportOptions if the activity is killed
	}

	public override void OnDestroyView()
	{
		// Clearing the adapter drops its reference to this fragment, which serves as its click
		// listener.
		tagList!.SetAdapter(null); // Prevent memory leak from dangling reference of this.Context

		options!.FilterTags.CollectionChanged -= FilterTagsOnCollectionChanged;
		// Releases the loaded entries when the view goes away; the file-result callback reloads
		// them if they are needed.
		options.Entries = null;
		base.OnDestroyView();
	}

	/// <summary>
	/// which is 0 for Save and 1 for Share; export is refused with a locked-feature prompt unless
	/// the pro version is active.
	/// </summary>
	async void Export(int which)
	{
		if (!App.IsProVersion)
		{
			IapHelper.ShowFeatureLockedPrompt();
			return;
		}

		// Format index 0 gives .docx, 1 gives .txt, 2 gives .html and any other value gives .json.
		options!.ExportTypeExtension = Settings.ExportFormat == 0 ? ".docx" : Settings.ExportFormat == 1 ? ".txt" : Settings.ExportFormat == 2 ? ".html" : ".json";
		await options.LoadEntries();
		// When the options produce a zip, the .zip extension replaces the format extension, e.g.
		// ".zip" instead of ".html".
		string filenameWithExtension = options.FileName + (options.MakeZip ? ".zip" : options.ExportTypeExtension);

		if (which == 0)
			Tools.SaveFile(createFileLauncher!, filenameWithExtension);
		else
		{
			// Sharing writes to a temp file first, and the FileStream is closed before its URI is
			// handed to the share sheet.
			string path = Tools.CreateTempFile(filenameWithExtension, null);
			using (var fileStream = new FileStream(path, System.IO.FileMode.Create))
				await ExportToUrl(fileStream);
			Tools.ShareFile(MyFileProvider.GetUriForPath(path), null);
			DismissAllowingStateLoss();
		}
	}

	async System.Threading.Tasks.Task ExportToUrl(Stream stream)
	{
		MyProgressDialog.Show(ChildFragmentManager, "", Resource.String.generatingExportFiles);
		try
		{
			// Progress texts come from the export task and are posted to the UI thread before
			// updating the progress dialog.
			await ExportHelper.Export(stream, options!, s => Tools.RunOnUiThread(() => MyProgressDialog.SetMessage(s)));
			Tools.ShowToast(Resource.String.exportSuccess, ToastLength.Short);
			DismissAllowingStateLoss();
		}
		catch (System.IO.IOException e) when (e.Message.StartsWith("write failed: ENOSPC"))
		{
			// Only an out-of-space IOException is caught here and turned into a toast; the
			// progress dialog is closed after either outcome.
			Tools.ShowToast("No space left on device");
		}
		MyProgressDialog.DismissDialog();
	}

	/// <summary>
	/// Forwards each change in FilterTags to the tag list, so inserts and removals show without
	/// rebuilding the adapter.
	/// </summary>
	void FilterTagsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => Tools.HandleCollectionChange(e, tagList);

	public void OnItemClick(RecyclerView.ViewHolder viewHolder, int position)
	{
		var tags = options!.FilterTags;
		var clickedTag = tags[position];
		var popup = new AndroidX.AppCompat.Widget.PopupMenu(Activity!, viewHolder.ItemView);
		popup.SetForceShowIcon(true);
		// The AddDiaryTag item offers every tag not already in the filter; each other item offers
		// only removal.
		if (clickedTag is AddDiaryTag)
		{
			var tagsToAdd = DatabaseHelper.GetAllTagsAlphabeticallyExcept(tags).ToList();

			foreach (var tag in tagsToAdd)
				popup.Menu!.Add(0, (int)tag.DiaryTagId, 0, tag.Value)!.SetIcon(tag.TypeIcon);

			// Inserts before the last position so the AddDiaryTag item stays at the end of the
			// list.
			popup.MenuItemClick += (_, e) => tags.Insert(tags.Count - 1, tagsToAdd.First(x => x.DiaryTagId == e.Item.ItemId));
		}
		else
		{
			popup.Menu!.Add(0, 0, 0, Localized.L(Resource.String.removeTag))!.SetIcon(Resource.Drawable.ic_x);
			popup.MenuItemClick += (_, _) => tags.Remove(clickedTag);
		}

		popup.Show();
	}
}

/*
 * Builds the export screen, where chips, checkboxes, a date-range picker, a format dropdown and a
 * tag list fill one shared ExportOptions instance that ExportHelper then writes out. The export
 * button first checks pro status, then shows a two-item dialog whose clicks arrive in OnClick,
 * with this fragment as the listener. OnClick takes the extension from the format box's Tag and
 * loads entries. For saving, it starts the file-creation launcher, whose callback later opens the
 * chosen URI and calls ExportToUrl. For sharing, it exports straight to a temp file. The tag list
 * adapter and the collection-change handler both work on options.FilterTags, and OnDestroyView
 * detaches both.
 */
namespace Diarium;

using System.Collections.ObjectModel;
using System.IO.Compression;
using AndroidX.Activity.Result;
using static AndroidX.Activity.Result.Contract.ActivityResultContracts;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Util;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Flexbox;
using Google.Android.Material.Chip;
using Google.Android.Material.DatePicker;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;
using static MeltaRo.Localized;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

internal sealed class ExportFragment : Fragment, IDialogInterfaceOnClickListener, RecyclerViewClickListener {
    /// <summary>
    /// Holds all export settings; the UI handlers write to it and OnClick and the launcher callback
    /// read from it.
    /// </summary>
    private ExportOptions options = new();
    private MaterialAutoCompleteTextView? formatBox;
    private ActivityResultLauncher? createFileLauncher;
    private RecyclerView? tagList;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle? savedInstanceState) {
        View view = inflater.Inflate(Resource.Layout.frag_export, container, false)!;
        ChipGroup dataCategoryList = view.FindViewById<ChipGroup>(Resource.Id.data_categories)!;

        // Each chip stores its index in Tag so its click handler can write back to DataFlags at
        // the same position, so DataFlags needs at least as many items as DataTitles.
        for (int i = 0; i < options.DataTitles.Count; i++) {
            var chip = new Chip(dataCategoryList.Context) {
                Tag = i,
                Text = options.DataTitles[i],
                Checked = options.DataFlags[i]
            };

            // The chip has already toggled itself by the time Click fires, so Checked is the new
            // state.
            chip.Click += (s, _) => options.DataFlags[(int) ((Chip) s!).Tag!] = chip.Checked;
            dataCategoryList.AddView(chip);
        }

        // The selection starts as the full span of entries; the locals keep that span so the
        // calendar stays bounded after the user narrows Start and End.
        DateTime minDate = options.Start = DatabaseHelper.MinEntryDate;
        DateTime maxDate = options.End = DatabaseHelper.MaxEntryDate;

        view.FindViewById<Android.Widget.CheckBox>(Resource.Id.separate_files_export)!
            .CheckedChange += (_, e) => options.SeparateFiles = e.IsChecked;

        view.FindViewById<Android.Widget.CheckBox>(Resource.Id.separate_media_files)!
            .CheckedChange += (_, e) => options.SeparateMediaFiles = e.IsChecked;

        view.FindViewById<TextInputLayout>(Resource.Id.date_range_picker_layout)!.Hint = L(Resource.String.date_range) + " - " + L(Resource.String.filter);
        MaterialAutoCompleteTextView dateRangePicker = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.date_range_picker)!;
        dateRangePicker.Text = options.Start.ToMediumDateStringFixed() + " - " + options.End.ToMediumDateStringFixed();

        dateRangePicker.Click += (_, _) => {
            var picker = MaterialDatePicker.Builder.DateRangePicker()
                .SetSelection(new Pair(options.Start.ToAndroidMillis(), options.End.ToAndroidMillis()))
                .SetCalendarConstraints(new CalendarConstraints.Builder().SetFirstDayOfWeek((int)Settings.FirstDayOfWeek + 1)
                    .SetStart(minDate.ToAndroidMillis()).SetEnd(maxDate.ToAndroidMillis()).Build())
                .Build();

            picker.AddOnPositiveButtonClickListener(new DatePickerResultListener((start, end) => {
                options.Start = start;
                options.End = end;
                dateRangePicker.Text = start.ToMediumDateStringFixed() + " - " + end.ToMediumDateStringFixed();
            }));

            picker.Show(ChildFragmentManager, picker.ToString());
        };

        formatBox = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.format_box)!;
        formatBox.SetText(ExportHelper.ExportFormats[0], false);
        // Tag starts at 0 to match the first format shown, and ItemClick replaces it with the
        // picked position.
        formatBox.Tag = 0;
        formatBox.Adapter = new NoFilterArrayAdapter(formatBox, ExportHelper.ExportFormats);
        formatBox.ItemClick += (_, e) => formatBox.Tag = e.Position;

        tagList = view.FindViewById<RecyclerView>(Resource.Id.tag_list)!;
        tagList.SetAdapter(new TagListAdapter(options.FilterTags, this));
        tagList.SetLayoutManager(new FlexboxLayoutManager(Activity));
        // The list stays hidden until the tag checkbox is ticked.
        tagList.Visibility = Android.Views.ViewStates.Gone;

        // Keeps the list in step with FilterTags; this is removed in OnDestroyView because options
        // outlives the view.
        options.FilterTags.CollectionChanged += FilterTagsOnCollectionChanged;

        view.FindViewById<Android.Widget.CheckBox>(Resource.Id.tag_box)!.CheckedChange += (_, e) => {
            options.FilterByTags = e.IsChecked;
            tagList.Visibility = Tools.SetVisible(e.IsChecked);
        };

        Google.Android.Material.FloatingActionButton.ExtendedFloatingActionButton exportButton = view.FindViewById<Google.Android.Material.FloatingActionButton.ExtendedFloatingActionButton>(Resource.Id.export_button)!;

        exportButton.Click += (_, _) => {
            if (!App.IsProVersion) {
                IapHelper.ShowFeatureLockedPrompt();
                return;
            }

            new MaterialAlertDialogBuilder(Activity!).SetTitle(L(Resource.String.export_title))
                .SetNegativeButton(Resource.String.close).SetItems([L(Resource.String.save_file), L(Resource.String.share)], this).Show();
        };

        // The callback ignores a cancelled picker and runs only when OnClick has already loaded
        // entries. The output stream is disposed even if the export throws.
        createFileLauncher = RegisterForActivityResult(new StartActivityForResult(), new ActivityResultCallback(async result => {
            if (result.ResultCode != (int) Android.App.Result.Ok || options.Entries == null) {
                return;
            }

            Stream? outStream = Context!.ContentResolver!.OpenOutputStream(result.Data!.Data!);

            try {
                await ExportToUrl(outStream).ConfigureAwait(false);
            }
            finally {
                outStream?.Dispose();
            }
        }));

        // Pads the layout and offsets the floating button by the system bar insets plus 16dp, so
        // it clears the navigation bar.
        view.FindViewById(Resource.Id.outer_layout)!.SetWindowInsetsListener((v, insets) => {
            v.SetPadding(insets!.Left, 0, insets.Right, insets.Bottom);
            int margin = 16f.DpToPxRounded();
            var lp = (ViewGroup.MarginLayoutParams) exportButton.LayoutParameters!;
            lp.BottomMargin = insets.Bottom + margin;
            lp.LeftMargin = insets.Left + margin;
            lp.RightMargin = insets.Right + margin;
            exportButton.LayoutParameters = lp;
        });

        return view;
    }

    public override void OnDestroyView() {
        tagList!.SetAdapter(null);
        options.FilterTags.CollectionChanged -= FilterTagsOnCollectionChanged;
        base.OnDestroyView();
    }

    void FilterTagsOnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => Tools.HandleCollectionChange(e, tagList);

#pragma warning disable VSTHRD100 // Avoid async void methods
    public async void OnClick(Android.Content.IDialogInterface? dialog, int which) {
        // Maps Tag 0 to .docx, 1 to .txt, 2 to .html, and any other value to .json.
        options.ExportTypeExtension = ((int) formatBox!.Tag! == 0 ? ".docx" : (int) formatBox!.Tag! == 1 ? ".txt" : (int) formatBox!.Tag! == 2 ? ".html" : ".json");

        // Entries must be loaded before the save launcher's callback runs, because that callback
        // returns early while Entries is null.
        await options.LoadEntries();

        // A zip replaces the format extension: with FileName "x", this gives "x.zip" when MakeZip
        // is set, otherwise for example "x.docx".
        string outFileName = $"{options.FileName}{(options.MakeZip ? ".zip" : options.ExportTypeExtension)}";

        // which is the index of the dialog item: 0 is save file, 1 is share.
        if (which == 0) { // save
            Tools.SaveFile(createFileLauncher!, outFileName);
        }
        else { // share
            string filePath = Tools.CreateTempFile(outFileName);
            // The using block closes the stream before sharing, so the shared file is complete.
            using (var fileStream = new FileStream(filePath, FileMode.Create)) {
                await ExportToUrl(fileStream);
            }

            Tools.ShareFile(MyFileProvider.GetUriForPath(filePath));
        }
    }

    private async Task ExportToUrl(Stream? stream) {
        MyProgressDialog.Show(ChildFragmentManager, "", Resource.String.backing_up_entries);

        try {
            // Progress messages are posted to the UI thread because the callback may run off it,
            // as the launcher path awaits with ConfigureAwait(false).
            await ExportHelper.Export(stream, options, s => Tools.RunOnUiThread(() => MyProgressDialog.SetMessage(s)));

            Tools.ShowToast(Resource.String.done);
        }
        catch (IOException ex) when (ex.Message.StartsWith("write failed: ENOSPC")) {
            Tools.ShowToast("No space left on device");
        }

        MyProgressDialog.DismissDialog();
    }

    public void OnItemClick(RecyclerView.ViewHolder viewHolder, int position) {
        ObservableCollection<DiaryTag> tags = options.FilterTags;
        DiaryTag clickedTag = tags[position];

        var popupMenu = new PopupMenu(Activity!, viewHolder.ItemView);
        popupMenu.SetForceShowIcon(true);

        // Clicking the add item lists every tag not already chosen, using each tag's DiaryTagId as
        // the menu item id so the click can find it again.
        if (clickedTag is AddDiaryTag) {
            List<DiaryTag> tagsToAdd = DatabaseHelper.GetAllTagsAlphabeticallyExcept(tags);

            foreach (DiaryTag item in tagsToAdd) {
                popupMenu.Menu!.Add(0, (int) item.DiaryTagId, 0, item.Value)!.SetIcon(item.TypeIcon);
            }

            // Inserts at Count - 1, just before the add item, which keeps the add item last.
            popupMenu.MenuItemClick += (_, e) => tags.Insert(tags.Count - 1, tagsToAdd.First(x => x.DiaryTagId == e.Item.ItemId));
        }
        else {
            popupMenu.Menu!.Add(0, 0, 0, L(Resource.String.delete))!.SetIcon(Resource.Drawable.ic_outline_highlight_off_24);
            // Removing the tag raises CollectionChanged, which updates the list through the
            // handler subscribed in OnCreateView.
            popupMenu.MenuItemClick += (_, _) => tags.Remove(clickedTag);
        }

        popupMenu.Show();
    }
}

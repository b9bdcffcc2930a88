using System.Collections.Specialized;
using Android.Text;
using Android.Text.Style;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Core.View;
using Bumptech.Glide;
using Google.Android.Flexbox;
using Google.Android.Material.AppBar;
using Google.Android.Material.Dialog;
using MeltaRo;
using static AndroidX.AppCompat.Widget.Toolbar;

namespace Diarium;

/// <summary>
/// The entry editor. It opens the entry with the id in the "date" extra (DateTime ticks), or starts
/// a new one there (filled from the default template) when there is none or "newEntry" asks for
/// one. It shows the heading, the rich text, the tags, the rating, the location, the media and the
/// events of the day, and saves the entry (DatabaseHelper.SaveEntry) when it was changed and the
/// screen is left or Save is picked. A "search" extra marks the hits of that search in the text.
/// </summary>
[Activity(Theme = "@style/MyTheme", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
sealed class DetailsActivity : AppCompatActivity, RecyclerViewClickListener2
{
    const string DateExtra = "date";
    const string NewEntryExtra = "newEntry";
    const string SearchExtra = "search";

    MaterialToolbar toolbar;
    EditText headingBox;
    RichTextView richTextView;
    RecyclerView tagList, mediaList, eventList;
    LinearLayout ratingRow;
    ImageView[] stars;
    ActivityResultLauncher attachLauncher, audioPermissionLauncher;
    TextView locationText;

    /// <summary>The tags shown: the entry's, then the chip that adds tags.</summary>
    readonly List<DiaryTag> shownTags = [];

    /// <summary>The entry is not stored yet.</summary>
    bool isNew;

    /// <summary>The entry was deleted; nothing is saved any more.</summary>
    bool deleted;

    /// <summary>Heading and text as they were last loaded or saved, to tell whether they were edited.</summary>
    string savedHtml, savedHeading;

    /// <summary>The tag the rename dialog was opened for (a merge with another tag changes its id).</summary>
    DiaryTag editedTag;

    /// <summary>The sunrise and sunset shown for the entry's place.</summary>
    DiaryEvent sunEvent;

    public DiaryEntry Entry { get; private set; }

    /// <summary>
    /// Opens the entry with this id, or a new entry there when there is none; with newEntry always a
    /// new entry (on the date's day at a free moment). searchHighlight, a regular expression, marks
    /// the hits of a search.
    /// </summary>
    public static Intent GetIntent(DateTime date, bool newEntry = false, string searchHighlight = null)
    {
        var intent = new Intent(Application.Context, typeof(DetailsActivity))
            .PutExtra(DateExtra, date.Ticks)
            .PutExtra(NewEntryExtra, newEntry);
        if (!string.IsNullOrEmpty(searchHighlight))
            intent.PutExtra(SearchExtra, searchHighlight);
        return intent;
    }

    public static Intent GetIntent(DiaryEntry entry) => GetIntent(entry.DiaryEntryId, false, entry.SearchRegex?.ToString());

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        if (LoginActivity.ShowInstead(this))
            return;
        EdgeToEdge.Enable(this);
        SetContentView(Resource.Layout.activity_details);

        LoadEntry(Intent);

        toolbar = FindViewById<MaterialToolbar>(Resource.Id.toolbar);
        toolbar.NavigationClick += (_, _) => OnBackPressedDispatcher.OnBackPressed();
        toolbar.MenuItemClick += Toolbar_MenuItemClick;
        Tools.SetWindowInsetsListener(toolbar, (v, insets) => toolbar.SetPadding(insets.Left, insets.Top, insets.Right, 0));

        headingBox = FindViewById<EditText>(Resource.Id.heading_box);
        richTextView = FindViewById<RichTextView>(Resource.Id.richtext_view);
        richTextView.Initialize(this);

        tagList = FindViewById<RecyclerView>(Resource.Id.tag_list);
        tagList.SetLayoutManager(new FlexboxLayoutManager(this));
        tagList.SetAdapter(new TagListAdapter(shownTags, new RecyclerClickActionListener(e => TagClicked(e.Position))));

        ratingRow = FindViewById<LinearLayout>(Resource.Id.rating_stars);
        stars = AddRatingDialog.InflateStars(ratingRow, Resource.Attribute.colorPrimary, 0.8f);
        ratingRow.Click += (_, _) => Show(new AddRatingDialog(), "rating");

        locationText = FindViewById<TextView>(Resource.Id.location_text);

        mediaList = FindViewById<RecyclerView>(Resource.Id.media_list);
        mediaList.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false));

        eventList = FindViewById<RecyclerView>(Resource.Id.event_list);
        eventList.SetLayoutManager(new FlexboxLayoutManager(this));

        var root = FindViewById(Resource.Id.details_root);
        ViewCompat.SetWindowInsetsAnimationCallback(root, new KeyboardAnimator(root, FindViewById<HorizontalScrollView>(Resource.Id.formatting_toolbar), FindViewById<ScrollView>(Resource.Id.scrView)));

        attachLauncher = RegisterForActivityResult(new ActivityResultContracts.GetContent(), new ContentResultCallback(AttachAsync));
        audioPermissionLauncher = RegisterForActivityResult(new ActivityResultContracts.RequestPermission(), new RequestPermissionCallback(granted =>
        {
            if (granted)
                Show(new AudioRecordDialog(), "audio");
        }));

        OnBackPressedDispatcher.AddCallback(this, new MyOnBackPressedCallback(() =>
        {
            SaveEntry();
            Finish();
        }));

        ShowEntry();
    }

    protected override void OnNewIntent(Intent intent)
    {
        base.OnNewIntent(intent);
        SaveEntry();
        Intent = intent;
        LoadEntry(intent);
        ShowEntry();
    }

    protected override void OnPause()
    {
        base.OnPause();
        // Leaving the screen in any way keeps what was written.
        SaveEntry();
    }

    protected override void OnDestroy()
    {
        DetachEntry();
        base.OnDestroy();
    }

    // ---------- Loading

    /// <summary>
    /// Reads the entry the intent names, or makes the new one.
    /// </summary>
    void LoadEntry(Intent intent)
    {
        DetachEntry();

        DateTime date = new(intent.GetLongExtra(DateExtra, DateTime.Now.Ticks));
        bool newEntry = intent.GetBooleanExtra(NewEntryExtra, false);
        deleted = false;

        Entry = newEntry ? null : DatabaseHelper.GetEntry(date);
        isNew = Entry == null;
        if (isNew)
        {
            Entry = new DiaryEntry(NewEntryDate(date, newEntry));
            if (Settings.DefaultTemplateId != 0 && DatabaseHelper.GetTemplate(Settings.DefaultTemplateId) is { } template)
            {
                Entry.Heading = template.Heading ?? "";
                Entry.Text = template.Text ?? "";
                Entry.AddTags(TemplateTags(template));
            }
            // The template alone is no change: an entry left as it came is not stored.
            Entry.PendingChanges = false;
        }

        if (intent.GetStringExtra(SearchExtra) is { } search)
        {
            try
            {
                Entry.SearchRegex = new System.Text.RegularExpressions.Regex(search, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                Entry.SearchRegex = null;
            }
        }

        Entry.PropertyChanged += Entry_PropertyChanged;
        Entry.AllMedia.CollectionChanged += AllMedia_CollectionChanged;
        Entry.AllEvents.CollectionChanged += AllEvents_CollectionChanged;

        LoadDayData();
    }

    /// <summary>
    /// Stops following the changes of the entry shown, when there is one.
    /// </summary>
    void DetachEntry()
    {
        if (Entry != null)
        {
            Entry.PropertyChanged -= Entry_PropertyChanged;
            Entry.AllMedia.CollectionChanged -= AllMedia_CollectionChanged;
            Entry.AllEvents.CollectionChanged -= AllEvents_CollectionChanged;
        }
    }

    /// <summary>
    /// The events and media of the day from the device and the connected services, then those of
    /// the entry's place.
    /// </summary>
    void LoadDayData()
    {
        try
        {
            FeedClient.GetAllFeeds(Entry);
        }
        catch (Exception ex)
        {
            ex.LogException(nameof(FeedClient.GetAllFeeds));
        }

        LoadPlaceData();
    }

    /// <summary>
    /// Sunrise and sunset at the entry's place when the settings ask for them, and the day's weather
    /// there (WeatherHelper checks its setting and Pro); again when the place changes.
    /// </summary>
    void LoadPlaceData()
    {
        Entry.AllEvents.Remove(sunEvent);
        sunEvent = Settings.SunriseSunset && Entry.HasLocation && SunMoon.GetSunPhase(Entry) is { } sun
            ? new DiaryEvent(EventType.Moon) { DiaryEntryId = Entry.DiaryEntryId, Content = sun }
            : null;
        if (sunEvent != null)
            Entry.AllEvents.Add(sunEvent);
        _ = WeatherHelper.LoadWeather(Entry);
    }

    /// <summary>
    /// The id of a new entry: the date itself when it is a moment (not a midnight), else that day at
    /// the current time; moved on by seconds while another entry has it.
    /// </summary>
    static DateTime NewEntryDate(DateTime date, bool newEntry)
    {
        DateTime id = date.TimeOfDay == TimeSpan.Zero || (newEntry && DatabaseHelper.HasEntryAtDateTime(date))
            ? date.Date + new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
            : date;
        while (DatabaseHelper.HasEntryAtDateTime(id))
            id = id.AddSeconds(1);
        return id;
    }

    /// <summary>
    /// The tags a template names (comma separated): the stored tag of that name, else a new one.
    /// </summary>
    static List<DiaryTag> TemplateTags(DiaryTemplate template)
    {
        string[] names = (template.Tags ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (names.Length == 0)
            return [];

        List<DiaryTag> stored = DatabaseHelper.GetAllTags(DiaryTagType.Tag);
        return names.Select(name => stored.FirstOrDefault(x => x.IsSameAs(name)) ?? DiaryTag.New(name, DiaryTagType.Tag)).ToList();
    }

    /// <summary>
    /// Puts the entry on the screen.
    /// </summary>
    void ShowEntry()
    {
        UpdateTitle();

        headingBox.Text = Entry.Heading;
        headingBox.Visibility = (Settings.ShowEntryHeading || !string.IsNullOrWhiteSpace(Entry.Heading)).SetVisible();

        richTextView.UpdateHtml(Entry.Text);
        MarkSearchHits();
        savedHtml = richTextView.GetHtml();
        savedHeading = headingBox.Text;

        RefreshTags();
        SetRating();
        ShowLocation();

        mediaList.SetAdapter(new MediaListAdapter(Entry.AllMedia, Glide.With(this), this));
        mediaList.Visibility = (Entry.AllMedia.Count > 0).SetVisible();
        eventList.SetAdapter(new EventListAdapter(Entry.AllEvents, new RecyclerClickActionListener(e => EventClicked(e.Position))));
        eventList.Visibility = (Entry.AllEvents.Count > 0).SetVisible();

        toolbar.Menu.FindItem(Resource.Id.action_delete)?.SetVisible(!isNew);
    }

    void UpdateTitle() => toolbar.Title = Entry.GetTitleDate(true, true, true);

    /// <summary>
    /// Marks the hits of the search the entry was opened from, as the search list does; the marks
    /// are not formatting and are not written into the HTML.
    /// </summary>
    void MarkSearchHits()
    {
        if (Entry.SearchRegex == null || richTextView.EditableText is not { } text)
            return;

        foreach (System.Text.RegularExpressions.Match match in Entry.SearchRegex.Matches(text.ToString()))
        {
            if (match.Length == 0)
                continue;
            text.SetSpan(new BackgroundColorSpan(Color.Yellow), match.Index, match.Index + match.Length, SpanTypes.ExclusiveExclusive | SpanTypes.Composing);
            text.SetSpan(new ForegroundColorSpan(Color.Black), match.Index, match.Index + match.Length, SpanTypes.ExclusiveExclusive | SpanTypes.Composing);
        }
    }

    void Entry_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is null or "" or nameof(DiaryEntry.Tags))
            Tools.RunOnUiThread(RefreshTags);
        if (e.PropertyName is null or "" or nameof(DiaryEntry.Rating))
            Tools.RunOnUiThread(SetRating);
        if (e.PropertyName is null or "" or nameof(DiaryEntry.Latitude))
            Tools.RunOnUiThread(ShowLocation);
        if (e.PropertyName == nameof(DiaryEntry.Latitude))
            Tools.RunOnUiThread(LoadPlaceData);
    }

    void AllMedia_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Tools.RunOnUiThread(() =>
    {
        if (mediaList?.GetAdapter() == null)
            return;
        Tools.HandleCollectionChange(e, mediaList);
        mediaList.Visibility = (Entry.AllMedia.Count > 0).SetVisible();
    });

    void AllEvents_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Tools.RunOnUiThread(() =>
    {
        if (eventList?.GetAdapter() == null)
            return;
        Tools.HandleCollectionChange(e, eventList);
        eventList.Visibility = (Entry.AllEvents.Count > 0).SetVisible();
    });

    /// <summary>
    /// Shows the entry's tags (by kind, then name) and the chip that adds tags.
    /// </summary>
    void RefreshTags()
    {
        if (tagList == null)
            return;
        shownTags.Clear();
        shownTags.AddRange(Entry.ListViewTags);
        shownTags.Add(new AddDiaryTag(DiaryTagType.Tag));
        tagList.GetAdapter()?.NotifyDataSetChanged();
    }

    /// <summary>
    /// Shows where the entry was written: the address the device's geocoder finds there, else the
    /// coordinates.
    /// </summary>
    void ShowLocation()
    {
        locationText.Visibility = Entry.HasLocation.SetVisible();
        if (!Entry.HasLocation)
            return;
        locationText.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.#####}, {1:0.#####}", Entry.Latitude, Entry.Longitude);
        new Android.Locations.Geocoder(this).GetFromLocation(Entry.Latitude, Entry.Longitude, 1, new GeocodeListener(address => locationText.Text = address));
    }

    // ---------- Saving

    /// <summary>
    /// Stores the entry when it was changed: the text and heading as edited, with its tags, rating,
    /// events and media. A new entry that was left empty is not stored.
    /// </summary>
    void SaveEntry()
    {
        if (deleted || Entry == null || richTextView == null)
            return;

        string html = richTextView.GetHtml();
        string heading = headingBox.Text?.Trim() ?? "";
        bool edited = html != savedHtml || heading != (savedHeading?.Trim() ?? "");
        if (!edited && !Entry.PendingChanges)
            return;

        if (edited)
        {
            Entry.Text = html;
            Entry.Heading = heading;
        }

        if (isNew && Entry.IsEmpty)
            return;

        DatabaseHelper.SaveEntry(Entry);
        savedHtml = html;
        savedHeading = heading;
        isNew = false;
        toolbar?.Menu.FindItem(Resource.Id.action_delete)?.SetVisible(true);
        if (Settings.ShowWordCount)
            Entry.InitWordCount();
    }

    // ---------- Called by the dialogs

    /// <summary>
    /// Moves the entry to the picked date and time (ChangeDateTimeDialog). Another entry at that
    /// moment keeps the entry where it is. A new day brings that day's events and suggestions.
    /// </summary>
    public void DateTimePicked(DateTime date)
    {
        if (date == Entry.DiaryEntryId)
            return;

        DateTime oldDate = Entry.DiaryEntryId;
        if (!isNew)
        {
            SaveEntry();
            if (!DatabaseHelper.ChangeEntryDate(Entry, date))
            {
                Tools.ShowToast(Localized.L(Resource.String.entry_exists_at_date), ToastLength.Long);
                return;
            }
        }
        else
        {
            if (DatabaseHelper.HasEntryAtDateTime(date))
            {
                Tools.ShowToast(Localized.L(Resource.String.entry_exists_at_date), ToastLength.Long);
                return;
            }
            Entry.DiaryEntryId = date;
            Entry.Events.ForEach(x => x.DiaryEntryId = date);
            Entry.Media?.ForEach(x => x.DiaryEntryId = date);
            Entry.PendingChanges = true;
        }

        UpdateTitle();
        if (oldDate.Date != date.Date)
        {
            Entry.AllEvents.ReplaceRange(Entry.Events);
            Entry.AllMedia.ReplaceRange(Entry.Media ?? []);
            LoadDayData();
        }
    }

    /// <summary>
    /// Puts a template into the entry (TemplatesDialog): its text after the entry's text (or in its
    /// place when the entry has none), its heading when the entry has none, and its tags.
    /// </summary>
    public void InsertTemplate(DiaryTemplate template)
    {
        Entry.Text = richTextView.GetHtml();
        bool append = !string.IsNullOrWhiteSpace(Entry.PlainText);
        string html = append ? Entry.Text + template.GetTextToInsert(Entry, true) : template.Text;
        richTextView.UpdateHtml(html);

        if (string.IsNullOrWhiteSpace(headingBox.Text) && !string.IsNullOrWhiteSpace(template.Heading))
        {
            headingBox.Text = template.Heading;
            headingBox.Visibility = ViewStates.Visible;
        }

        Entry.AddTags(TemplateTags(template));
        Entry.PendingChanges = true;
    }

    /// <summary>
    /// Shows the entry's rating as filled stars (AddRatingDialog calls this on every change); the
    /// row is shown once there is a rating.
    /// </summary>
    public void SetRating()
    {
        if (stars == null)
            return;

        for (int i = 0; i < stars.Length; i++)
            stars[i].SetImageResource(Entry.Rating > i ? Resource.Drawable.round_star_rate_24 : Resource.Drawable.round_star_outline_rate_24);
        ratingRow.Visibility = (Entry.Rating > 0).SetVisible();
    }

    /// <summary>
    /// The Working Hours app's answer (WorkingHoursReceiver): for the entry's day, each text it sends
    /// becomes an event of the day (once).
    /// </summary>
    public void ReceiveWorkingHours(DateTime date, Bundle extras)
    {
        if (Entry == null || extras == null || date.Date != Entry.DiaryEntryId.Date)
            return;

        List<DiaryEvent> events = [];
        foreach (string key in extras.KeySet())
        {
            string value = extras.GetString(key) ?? extras.Get(key)?.ToString();
            if (string.IsNullOrWhiteSpace(value) || Entry.AllEvents.Any(x => x.Content == value))
                continue;
            events.Add(new DiaryEvent(EventType.Calendar) { DiaryEntryId = Entry.DiaryEntryId, Content = value });
        }

        if (events.Count > 0)
            Tools.RunOnUiThread(() => Entry.AllEvents.AddRange(events));
    }

    /// <summary>
    /// Shows a tag's new name and colour (EditTagDialog); a tag merged into another takes its id.
    /// </summary>
    internal void ReloadTag(DiaryTag tag)
    {
        if (editedTag != null && editedTag.DiaryTagId != tag.DiaryTagId && Entry.Tags.Contains(editedTag))
            editedTag.DiaryTagId = tag.DiaryTagId;
        editedTag = null;

        foreach (DiaryTag entryTag in Entry.Tags.Where(x => x.DiaryTagId == tag.DiaryTagId))
        {
            entryTag.Value = tag.Value;
            entryTag.Color = tag.Color;
        }

        // A merge can leave the entry with the tag twice.
        var duplicates = Entry.Tags.GroupBy(x => x.DiaryTagId).Where(g => g.Key != 0 && g.Count() > 1).SelectMany(g => g.Skip(1)).ToList();
        if (duplicates.Count > 0)
        {
            Entry.Tags.RemoveAll(duplicates.Contains);
            Entry.PendingChanges = true;
        }

        RefreshTags();
    }

    // ---------- Tags, media and the menu

    /// <summary>
    /// A tracker chip asks for its value again, the add chip opens the tag dialog, another tag can
    /// be renamed and recoloured.
    /// </summary>
    void TagClicked(int position)
    {
        if (position < 0 || position >= shownTags.Count)
            return;

        DiaryTag tag = shownTags[position];
        if (tag is AddDiaryTag)
            Show(AddTagsDialog.NewInstance(DiaryTagType.Tag), "tags");
        else if (tag.IsTrackingTag && tag.DiaryTagId != 0)
            Show(AddTrackerDialog.NewInstance(tag), "tracker");
        else if (tag.DiaryTagId != 0)
        {
            editedTag = tag;
            Show(EditTagDialog.NewInstance(tag), "edit_tag");
        }
    }

    /// <summary>
    /// A tap on an event opens where it leads: a calendar event (its id) in the calendar app, else
    /// the web page of the post, track, activity or day.
    /// </summary>
    void EventClicked(int position)
    {
        if (position >= 0 && position < Entry.AllEvents.Count && Entry.AllEvents[position] is { Link: { } link } diaryEvent)
            Tools.LaunchUri(diaryEvent.Type == EventType.Calendar ? Android.Provider.CalendarContract.ContentUri + "/events/" + link : link);
    }

    void Show(AndroidX.Fragment.App.DialogFragment dialog, string tag) => Tools.ShowAllowStateLoss(dialog, SupportFragmentManager, tag);

    void Toolbar_MenuItemClick(object sender, MenuItemClickEventArgs e)
    {
        int id = e.Item.ItemId;
        if (id == Resource.Id.action_save)
        {
            SaveEntry();
            Finish();
        }
        else if (id == Resource.Id.action_tags)
            Show(AddTagsDialog.NewInstance(DiaryTagType.Tag), "tags");
        else if (id == Resource.Id.action_people)
            Show(new AddPeopleDialog(), "people");
        else if (id == Resource.Id.action_passive)
            Show(AddTagsDialog.NewInstance(DiaryTagType.Passive), "passive");
        else if (id == Resource.Id.action_tracker)
            ShowTrackers();
        else if (id == Resource.Id.action_rating)
            Show(new AddRatingDialog(), "rating");
        else if (id == Resource.Id.action_location)
            Show(new LocationDialog(), "location");
        else if (id == Resource.Id.action_date)
            Show(ChangeDateTimeDialog.NewInstance(Entry), "date");
        else if (id == Resource.Id.action_template)
            Show(new TemplatesDialog(), "templates");
        else if (id == Resource.Id.action_attach)
            attachLauncher.Launch("*/*");
        else if (id == Resource.Id.action_audio)
        {
            if (Tools.HasPermission(Android.Manifest.Permission.RecordAudio))
                Show(new AudioRecordDialog(), "audio");
            else
                audioPermissionLauncher.Launch(Android.Manifest.Permission.RecordAudio);
        }
        else if (id == Resource.Id.action_share)
        {
            SaveEntry();
            Helper.ShareEntry(Entry);
        }
        else if (id == Resource.Id.action_delete)
        {
            Helper.ConfirmDeleteEntry(Entry, () =>
            {
                deleted = true;
                Finish();
            });
        }
    }

    /// <summary>
    /// The trackers to give the entry a value of, and a button that creates a new one.
    /// </summary>
    void ShowTrackers()
    {
        List<DiaryTag> trackers = DatabaseHelper.GetAllTags(DiaryTagType.TrackBool, DiaryTagType.TrackNumber, DiaryTagType.TrackText, DiaryTagType.Rating, DiaryTagType.Emoji);
        new MaterialAlertDialogBuilder(this)
            .SetTitle(Resource.String.trackers)
            .SetItems(trackers.Select(x => x.Value).ToArray(), (_, e) => Show(AddTrackerDialog.NewInstance(trackers[e.Which]), "tracker"))
            .SetPositiveButton(Resource.String.createTracker, (_, _) => Show(new NewTrackerDialog(), "new_tracker"))
            .SetNegativeButton(Resource.String.cancel, (EventHandler<DialogClickEventArgs>)null)
            .Show();
    }

    /// <summary>
    /// A tap on a picture, video, sound or file opens the media viewer there.
    /// </summary>
    public void OnItemClick(RecyclerView.ViewHolder viewHolder, int position)
    {
        if (position < 0 || position >= Entry.AllMedia.Count)
            return;
        SaveEntry();
        StartActivity(MediaActivity.GetIntent(this, Entry, Entry.AllMedia[position]));
    }

    /// <summary>
    /// A long tap on an attachment offers to rename it, to make a picture the cover (first) and to
    /// remove it.
    /// </summary>
    public void OnLongItemClick(RecyclerView.ViewHolder viewHolder, int position)
    {
        if (position < 0 || position >= Entry.AllMedia.Count)
            return;
        DiaryMedia media = Entry.AllMedia[position];
        if (Entry.Media?.Contains(media) != true)
            return;

        var popup = new AndroidX.AppCompat.Widget.PopupMenu(this, viewHolder.ItemView);
        popup.Menu.Add(0, 1, 0, Resource.String.rename);
        if (media.CanBeCoverPhoto)
            popup.Menu.Add(0, 2, 1, Resource.String.set_as_cover);
        popup.Menu.Add(0, 3, 2, Resource.String.delete);
        popup.MenuItemClick += async (_, e) =>
        {
            switch (e.Item.ItemId)
            {
                case 1:
                    if (TextInputDialog.GetAsync(Resource.String.rename, media.Name) is { } task && await task is { } name)
                        media.SetName(name);
                    break;
                case 2:
                    MakeCover(media);
                    break;
                case 3:
                    Helper.ConfirmDelete(media.FullName, () =>
                    {
                        Entry.Media.Remove(media);
                        Entry.AllMedia.Remove(media);
                        Entry.PendingChanges = true;
                        Entry.ResetPreview();
                    });
                    break;
            }
        };
        popup.Show();
    }

    /// <summary>
    /// Moves the picture to the front of the attachments; the others keep their order after it.
    /// </summary>
    void MakeCover(DiaryMedia cover)
    {
        List<DiaryMedia> ordered = [cover, .. Entry.Media.Where(x => x != cover).OrderBy(x => x.Index)];
        for (int i = 0; i < ordered.Count; i++)
        {
            ordered[i].DiaryEntry ??= Entry;
            ordered[i].SetIndex(i);
        }
        Entry.Media = ordered;
        Entry.AllMedia.ReplaceRange(ordered.Concat(Entry.AllMedia.Where(x => !ordered.Contains(x))).ToList());
        Entry.ResetPreview();
    }

    /// <summary>
    /// Attaches a picked file: pictures and videos compressed as the setting says, the rest as it is.
    /// It goes after the other attachments and is stored with the entry. The position a picture was
    /// taken at goes to an entry without one as the setting says: asked, always or never.
    /// </summary>
    async Task AttachAsync(Android.Net.Uri uri)
    {
        string name = Helper.GetFileName(uri, out string extension, out _);
        string mimeType = ContentResolver.GetType(uri) ?? "";
        MediaType type = mimeType.StartsWith("image/") ? MediaType.Image
            : mimeType.StartsWith("video/") ? MediaType.Video
            : mimeType.StartsWith("audio/") ? MediaType.Audio
            : MediaType.File;

        byte[] data;
        using (var input = ContentResolver.OpenInputStream(uri))
        using (var buffer = new MemoryStream())
        {
            if (input == null)
                return;
            await input.CopyToAsync(buffer);
            data = buffer.ToArray();
        }

        double[] found = type == MediaType.Image && !Entry.HasLocation ? new ExifInterface(new MemoryStream(data)).GetLatLong() : null;
        (data, extension) = await CompressAsync(type, data, extension);

        Entry.Media ??= [];
        var media = new DiaryMedia
        {
            Type = (int)type,
            Data = data,
            Name = Tools.CleanFileName(name),
            FileEnding = extension ?? "",
            Index = Entry.Media.Select(x => x.Index + 1).DefaultIfEmpty(0).Max(),
            DiaryEntryId = Entry.DiaryEntryId,
            DiaryEntry = Entry,
            PendingChanges = true,
        };

        Entry.Media.Add(media);
        // After the other attachments, before the day's suggestions.
        Entry.AllMedia.Insert(Math.Min(Entry.Media.Count - 1, Entry.AllMedia.Count), media);
        Entry.PendingChanges = true;
        Entry.ResetPreview();

        if (found != null && Settings.AddFoundGeotag == AddFoundGeotag.Off)
            await AddGeotagDialog.ShowAsync(Entry, found);
        else if (found != null && Settings.AddFoundGeotag == AddFoundGeotag.True)
            Entry.SetLocation(found[0], found[1]);
    }

    /// <summary>
    /// Pictures become JPEGs and videos are re-encoded as H.264 unless compression is off; what
    /// can't be compressed is kept as it is.
    /// </summary>
    async Task<(byte[] Data, string Extension)> CompressAsync(MediaType type, byte[] data, string extension)
    {
        var compression = Settings.AttachmentCompression;
        if (compression == AttachmentCompression.Off)
            return (data, extension);

        try
        {
            if (type == MediaType.Image && BitmapFactory.DecodeByteArray(data, 0, data.Length) is { } bitmap)
                return (Helper.Compress(bitmap, compression == AttachmentCompression.High ? 60 : 85), ".jpg");

            if (type == MediaType.Video)
            {
                string input = Tools.CreateTempFile("attachment_input" + extension, data);
                string output = Path.Combine(CacheDir.AbsolutePath, "attachment_compressed.mp4");
                var tcs = new TaskCompletionSource<ExportResult>();
                new Transformer.Builder(this)
                    .SetVideoMimeType(MimeTypes.VideoH264)
                    .AddListener(new Listener(tcs))
                    .Build()
                    .Start(MediaItem.FromUri(input), output);
                await tcs.Task;
                if (File.Exists(output) && new FileInfo(output).Length > 0)
                    return (await File.ReadAllBytesAsync(output), ".mp4");
            }
        }
        catch (Exception ex)
        {
            ex.LogException(nameof(CompressAsync));
        }

        return (data, extension);
    }
}

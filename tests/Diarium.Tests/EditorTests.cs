/*
 * Drives the editor screens of a TestDevice as a user would, then checks what DatabaseHelper
 * stored and what the screen shows after reopening or restarting. Most tests seed data through
 * StartPastOnboarding's callback and act through DeviceHost taps, typing, menu items and dialog
 * buttons, each wrapped in device.Run. They leave the editor with Back or Save so that the entry
 * is written. The last three tests work on MyHtml and RichTextView directly. They check that the
 * editor's HTML converts to spans and back without change, and that the list and format buttons
 * keep that HTML in shape.
 */
using Android.App;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MeltaRo;
using Xunit;

namespace Diarium.Tests;

/// <summary>
/// Writing and editing an entry, quick actions on a list row, tags and people, trackers,
/// rating, templates, shortcuts and the diarium://view link; and the rich-text rules they rest on.
/// </summary>
public class EditorTests
{
    /// <summary>
    /// The optional data callback seeds entries, tags and settings for the test on a device that is
    /// past onboarding.
    /// </summary>
    static TestDevice Started(Action data = null) => new TestDevice().StartPastOnboarding(data);

    /// <summary>
    /// Opens DetailsActivity at date: the stored entry when there is one, otherwise a new entry at
    /// that date, and the tests below use both cases.
    /// </summary>
    static void Open(TestDevice device, DateTime date) => device.Run(() => Application.Context.StartActivity(DetailsActivity.GetIntent(date)));

    /// <summary>
    /// With false, the text goes in at the cursor after what the field already holds: typing " and
    /// new" into "&lt;p&gt;Old&lt;/p&gt;" gives "&lt;p&gt;Old and new&lt;/p&gt;".
    /// </summary>
    static void Type(TestDevice device, string id, string text) => device.Run(() => DeviceHost.Type(id, text, false));

    /// <summary>
    /// Fails the test at once if the view found is not a RichTextView.
    /// </summary>
    static RichTextView Editor => Assert.IsType<RichTextView>(DeviceHost.FindView("richtext_view"));

    /// <summary>
    /// Returns the single entry stored on that day, or null; two entries on one day make
    /// SingleOrDefault throw.
    /// </summary>
    static DiaryEntry Stored(DateTime day) => DatabaseHelper.GetEntriesOfDay(day).Select(x => DatabaseHelper.GetEntry(x.DiaryEntryId)).SingleOrDefault();

    /// <summary>
    /// Returns the text of the first TextView in each row of the named RecyclerView, in row order,
    /// which is the order the chips appear in.
    /// </summary>
    static IEnumerable<string> Chips(string list) =>
        ((RecyclerView)DeviceHost.FindView(list)).Holders.Select(h => h.ItemView.Walk().OfType<TextView>().First().Text);

    /// <summary>A finger drag on the rating dialog's stars (laid out 100 pixels wide each) that lifts at x.</summary>
    static void TouchStars(float x)
    {
        // The row of stars is the parent of the dialog's first ImageView.
        var row = (LinearLayout)DeviceHost.Dialogs[^1].contentView.Walk().OfType<ImageView>().First().Parent;
        // Each star is laid out by hand so that star i spans i*100 to i*100+100; x = 350 therefore
        // lies in the fourth star, which runs from 300 to 400.
        for (int i = 0; i < row.ChildCount; i++)
            row.GetChildAt(i).Layout(i * 100, 0, i * 100 + 100, 100);
        // Only an Up event is sent, at half the row's height, so the rating depends on where the
        // finger lifts.
        row.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, 50, 0));
    }

    [Fact]
    public void ANewEntryWithHeadingBoldWordAndListIsStoredAsHtmlAndReopensTheSame()
    {
        using var device = Started();
        var day = new DateTime(2026, 3, 1);
        Open(device, day);
        Type(device, "heading_box", "My day");
        Type(device, "richtext_view", "A ");
        // The bold button toggles the style for what is typed next, so only "bold" gets a
        // StyleSpan.
        device.Run(() => DeviceHost.Tap("format_bold"));
        Type(device, "richtext_view", "bold");
        device.Run(() => DeviceHost.Tap("format_bold"));
        Type(device, "richtext_view", " word\n");
        // With the cursor on the empty line after "word", the bullet button starts a list there,
        // and the Enter between "one" and "two" makes the second item.
        device.Run(() => DeviceHost.Tap("format_list_bulleted"));
        Type(device, "richtext_view", "one");
        Type(device, "richtext_view", "\n");
        Type(device, "richtext_view", "two");
        // Back saves the entry and returns to the main screen.
        device.Run(DeviceHost.Back);

        Assert.IsType<MainActivity>(device.Top);
        const string html = "<p>A <strong>bold</strong> word</p><ul><li>one</li><li>two</li></ul>";
        var entry = Stored(day);
        Assert.Equal(("My day", html), (entry.Heading, entry.Text));

        // After the restart the entry comes from the database, and reopening it has to rebuild the
        // same HTML and spans.
        device.Restart();
        Open(device, entry.DiaryEntryId);
        Assert.Equal("My day", ((EditText)DeviceHost.FindView("heading_box")).Text);
        Assert.Equal(html, Editor.GetHtml());
        var text = Editor.EditableText;
        // Exactly one bold span and one list span must come back, so reloading neither splits nor
        // duplicates them.
        var bold = Assert.IsType<StyleSpan>(Assert.Single(text.GetSpans(0, text.Length(), Java.Lang.Class.FromType(typeof(StyleSpan)))));
        Assert.Equal("bold", text.ToString()[text.GetSpanStart(bold)..text.GetSpanEnd(bold)]);
        var list = Assert.IsType<UnorderedListSpan>(Assert.Single(text.GetSpans(0, text.Length(), ListSpan.JavaClass)));
        // The list span starts at the first item and covers both lines.
        Assert.StartsWith("one\ntwo", text.ToString()[text.GetSpanStart(list)..]);
    }

    [Fact]
    public void AnEditIsSavedDeleteAsksFirstAndANewEntryLeftEmptyIsNotStored()
    {
        var date = new DateTime(2026, 3, 1, 10, 0, 0);
        using var device = Started(() => DatabaseHelper.SaveEntry(new DiaryEntry(date) { Heading = "Walk", Text = "<p>Old</p>" }));
        Open(device, date);
        // The text is typed at the cursor, after the existing text.
        Type(device, "richtext_view", " and new");
        device.Run(() => DeviceHost.MenuItem("action_save"));
        Assert.Equal("<p>Old and new</p>", Stored(date).Text);
        // Saving keeps the entry under the same date key.
        Assert.Equal(date, Stored(date).DiaryEntryId);

        Open(device, date);
        device.Run(() => DeviceHost.MenuItem("action_delete"));
        // Answering negative to the confirmation leaves the entry in place; only positive deletes
        // it and returns to MainActivity.
        device.Run(() => DeviceHost.DialogButton("negative"));
        Assert.NotNull(DatabaseHelper.GetEntry(date));
        device.Run(() => DeviceHost.MenuItem("action_delete"));
        device.Run(() => DeviceHost.DialogButton("positive"));
        Assert.Null(DatabaseHelper.GetEntry(date));
        Assert.IsType<MainActivity>(device.Top);

        Open(device, date.AddDays(1));
        // Only a space is typed, and an entry with no real content is not stored on Back.
        Type(device, "richtext_view", " ");
        device.Run(DeviceHost.Back);
        Assert.Null(Stored(date.AddDays(1)));
    }

    [Fact]
    public void ChangingTheDateMovesTheEntryUnlessAnotherOneIsAtThatMoment()
    {
        DateTime date = new(2026, 3, 1, 10, 0, 0), taken = new(2026, 3, 2, 8, 30, 0);
        using var device = Started(() =>
        {
            DatabaseHelper.SaveEntry(new DiaryEntry(date) { Text = "<p>Moving</p>" });
            DatabaseHelper.SaveEntry(new DiaryEntry(taken) { Text = "<p>Staying</p>" });
        });
        Open(device, date);
        // Opens the date dialog, sets the date and time in their pickers and confirms each, then
        // confirms the date dialog itself.
        void PickDateTime(DateTime to)
        {
            device.Run(() => DeviceHost.MenuItem("action_date"));
            device.Run(() => DeviceHost.Tap("date_btn"));
            device.Run(() => DeviceHost.SetPickerDate(to.Date));
            device.Run(() => DeviceHost.DialogButton("positive"));
            device.Run(() => DeviceHost.Tap("time_btn"));
            device.Run(() => DeviceHost.SetPickerTime(to.Hour, to.Minute));
            device.Run(() => DeviceHost.DialogButton("positive"));
            device.Run(() => DeviceHost.DialogButton("positive"));
        }

        // Another entry already holds that exact minute, so the move is refused with a toast and
        // both entries stay where they were.
        PickDateTime(taken);
        Assert.Contains(DeviceHost.Log, l => l.StartsWith("Toast:"));
        Assert.Equal("<p>Moving</p>", DatabaseHelper.GetEntry(date).Text);
        Assert.Equal("<p>Staying</p>", DatabaseHelper.GetEntry(taken).Text);

        // One minute later is free, so the entry moves, its old key is gone and the screen shows
        // the new time.
        PickDateTime(taken.AddMinutes(1));
        Assert.Null(DatabaseHelper.GetEntry(date));
        Assert.Equal("<p>Moving</p>", DatabaseHelper.GetEntry(taken.AddMinutes(1)).Text);
        Assert.Contains("02 March 2026 08:31", DeviceHost.DescribeScreen());
    }

    [Fact]
    public void TagsPeopleATrackerAndTheRatingAreStoredAndShownAgain()
    {
        // The tag and person are saved on an entry 400 days back, so they already exist and are
        // offered as suggestions below.
        var earlier = DateTime.Today.AddDays(-400).AddHours(9);
        using var device = Started(() =>
        {
            Settings.TagsInTimeline = true;
            var entry = new DiaryEntry(earlier) { Text = "<p>Before</p>" };
            DatabaseHelper.SaveEntry(entry);
            DatabaseHelper.SaveTags(entry, [DiaryTag.New("work", DiaryTagType.Tag), DiaryTag.New("Ann", DiaryTagType.Person)]);
        });
        var date = DateTime.Today.AddHours(10);
        Open(device, date);
        Type(device, "richtext_view", "Busy");

        // The tags and people met before are suggested.
        device.Run(() => DeviceHost.MenuItem("action_tags"));
        // Typing a prefix lists the matching earlier tags, and row 0 is picked.
        Type(device, "auto_complete_tv", "wo");
        device.Run(() => DeviceHost.PickRow("auto_complete_tv", 0));
        device.Run(() => DeviceHost.DialogButton("positive"));
        device.Run(() => DeviceHost.MenuItem("action_people"));
        Assert.Equal(["Ann"], Chips("add_people_list"));
        device.Run(() => DeviceHost.PickRow("add_people_list", 0));
        device.Run(() => DeviceHost.DialogButton("positive"));

        // The first tracker dialog creates a tracker named Sleep; opening the dialog again lists
        // it as item 0 and takes the value 4.
        device.Run(() => DeviceHost.MenuItem("action_tracker"));
        device.Run(() => DeviceHost.DialogButton("positive"));
        Type(device, "valueField", "Sleep");
        device.Run(() => DeviceHost.DialogButton("positive"));
        device.Run(() => DeviceHost.MenuItem("action_tracker"));
        device.Run(() => DeviceHost.DialogItem(0));
        Type(device, "value_field", "4");
        device.Run(() => DeviceHost.DialogButton("positive"));

        device.Run(() => DeviceHost.MenuItem("action_rating"));
        // x = 350 falls in the fourth star, so the rating becomes 4 and the dialog closes on the
        // lift.
        device.Run(() => TouchStars(350));
        Assert.Empty(DeviceHost.Dialogs);
        device.Run(DeviceHost.Back);

        var stored = DatabaseHelper.GetEntry(date);
        Assert.Equal(4, stored.Rating);
        // The tracker is stored as a tag of type Rating with its value in TrackingValue, while the
        // plain tag and the person have no value.
        Assert.Equal([("Ann", DiaryTagType.Person, null), ("Sleep", DiaryTagType.Rating, "4"), ("work", DiaryTagType.Tag, null)],
            stored.Tags.OrderBy(x => x.Value).Select(x => (x.Value, x.TypeEnum, x.TrackingValue)));
        // Picking the suggested tag reused it instead of adding a second "work".
        Assert.Single(DatabaseHelper.GetAllTags(DiaryTagType.Tag));
        Assert.Contains("\"work\"", DeviceHost.DescribeScreen());

        Open(device, date);
        // The chips show the tag, then the person, then the tracker as "name: value", and last the
        // add chip.
        Assert.Equal(["work", "Ann", "Sleep: 4", Localized.L("AddTags")], Chips("tag_list"));
        // Tapping the tracker chip opens its AddTrackerDialog again.
        device.Run(() => DeviceHost.PickRow("tag_list", 2));
        Assert.IsType<AddTrackerDialog>(((DetailsActivity)device.Top).SupportFragmentManager.FindFragmentByTag("tracker"));
        var stars = ((LinearLayout)DeviceHost.FindView("rating_stars")).Walk().OfType<ImageView>().Select(x => x.Source);
        Assert.Equal(4, stars.Count(x => x == "round_star_rate_24"));
    }

    [Fact]
    public void ANumberTrackerTakesOnlyNumbersAndKeepsThemInvariant()
    {
        var date = DateTime.Today.AddHours(10);
        using var device = Started(() =>
        {
            DatabaseHelper.SaveEntry(new DiaryEntry(date) { Text = "<p>Walk</p>" });
            DatabaseHelper.AddTrackableTag("steps", DiaryTagType.TrackNumber);
        });
        Open(device, date);
        device.Run(() => DeviceHost.MenuItem("action_tracker"));
        device.Run(() => DeviceHost.DialogItem(0));
        var save = ((AndroidX.AppCompat.App.AlertDialog)DeviceHost.Dialogs[^1]).GetButton((int)DialogButtonType.Positive);
        // A lone minus sign is not a number, so save stays disabled.
        Type(device, "value_field", "-");
        Assert.False(save.Enabled);
        // Passing true replaces the field's text instead of appending to it.
        device.Run(() => DeviceHost.Type("value_field", "5000.50", true));
        Assert.True(save.Enabled);
        device.Run(() => DeviceHost.DialogButton("positive"));

        // The value is stored as typed, in invariant form with a dot and trailing zero, while the
        // chip formats it for display: 5000.50 shows as "5,000.5".
        Assert.Equal("5000.50", DatabaseHelper.GetEntry(date).Tags.Single().TrackingValue);
        Assert.Contains("steps: 5,000.5", Chips("tag_list"));
    }

    [Fact]
    public void TheDefaultTemplateFillsANewEntryAndAPickedOneIsAppended()
    {
        using var device = Started();
        var thoughts = DatabaseHelper.GetTemplates().Single(x => x.Name == "Thoughts");
        // Opens the Thoughts template in TemplateActivity, gives it a tag and makes it the
        // default.
        device.Run(() => Application.Context.StartActivity(new Intent(Application.Context, typeof(TemplateActivity)).PutExtra("templateId", thoughts.TemplateId)));
        device.Run(() => DeviceHost.Type("tagsBox", "work", true));
        device.Run(() => DeviceHost.Check("checkbox_default", true));
        device.Run(() => DeviceHost.MenuItem("action_save"));
        Assert.Equal("work", DatabaseHelper.GetTemplate(thoughts.TemplateId).Tags);

        // The new-entry button fills a new entry from the default template: its heading, text and
        // tags.
        device.Run(() => DeviceHost.Tap("fab_new_entry"));
        Assert.Equal("My thoughts", ((EditText)DeviceHost.FindView("heading_box")).Text);
        Assert.Equal(thoughts.Text, Editor.GetHtml());
        Assert.Contains("work", Chips("tag_list"));
        // The template alone is no entry.
        device.Run(DeviceHost.Back);
        // Back without an edit stores nothing, even though the editor holds the template's
        // content.
        Assert.Null(Stored(DateTime.Today));

        // The default template id is set to 0 before the next entry is opened, and that entry
        // starts with only what is typed.
        device.Run(() => Settings.DefaultTemplateId = 0);
        var day = new DateTime(2026, 3, 1);
        Open(device, day);
        Type(device, "richtext_view", "Mine");
        device.Run(() => DeviceHost.MenuItem("action_template"));
        // Row 2 of the template list is the template whose heading and text are checked below;
        // picking it leaves no dialog open.
        device.Run(() => DeviceHost.PickRow("list_container", 2));
        Assert.Empty(DeviceHost.Dialogs);
        device.Run(DeviceHost.Back);
        var entry = Stored(day);
        Assert.Equal("What I ate today", entry.Heading);
        // The picked template's heading is taken over, and its text is appended after the typed
        // paragraph with an empty paragraph between them.
        Assert.Equal("<p>Mine</p><p></p><p>Breakfast:</p><p>Lunch:</p><p>Dinner:</p><p>Snacks: </p><p></p>", entry.Text);
    }

    [Fact]
    public void QuickActionsOfATimelineRowDuplicateCopyTheLinkTagAndDelete()
    {
        var date = DateTime.Today.AddHours(9);
        using var device = Started(() =>
        {
            Settings.TagsInTimeline = true;
            DatabaseHelper.SaveEntry(new DiaryEntry(date) { Heading = "Run", Text = "<p>5 km</p>" });
            // The tag is saved on an entry 400 days back, so the app already knows it and offers
            // it in the row's menu.
            DatabaseHelper.SaveTags(new DiaryEntry(date.AddDays(-400)), [DiaryTag.New("sport", DiaryTagType.Tag)]);
        });
        var adapter = (TimelineListAdapter)((RecyclerView)DeviceHost.FindView("timeline_list")).GetAdapter();
        // Returns the index of that date's entry row in the adapter's list, or -1 when there is
        // none.
        int Row(DateTime id) => adapter.listItems.FindIndex(x => x.Type == ListItemType.Event && x.Date == id);
        void Menu(DateTime id, string item)
        {
            // The extra true makes the pick open the row's menu, and the item is then chosen by
            // its id or, for a tag, by its name.
            device.Run(() => DeviceHost.PickRow("timeline_list", Row(id), true));
            device.Run(() => DeviceHost.MenuItem(item));
        }

        Menu(date, "entryContextDuplicate");
        // The duplicate is stored one minute after the original.
        var copy = date.AddMinutes(1);
        Assert.Equal(("Run", "<p>5 km</p>"), (DatabaseHelper.GetEntry(copy).Heading, DatabaseHelper.GetEntry(copy).Text));
        Assert.True(Row(copy) >= 0);

        Menu(copy, "entryContextCopy");
        var clipboard = (ClipboardManager)Application.Context.GetSystemService(Context.ClipboardService);
        // The copy-link action puts LinkPrefix followed by the entry's Ticks on the clipboard.
        Assert.Equal(DiaryEntry.LinkPrefix + copy.Ticks, clipboard.PrimaryClip.ToString());

        // A tag's name is itself a menu item, and picking it tags the entry.
        Menu(copy, "sport");
        Assert.Equal(["sport"], DatabaseHelper.GetEntry(copy).Tags.Select(x => x.Value));
        Assert.Contains("\"sport\"", DeviceHost.DescribeScreen());

        Menu(copy, "entryContextDelete");
        device.Run(() => DeviceHost.DialogButton("positive"));
        Assert.Null(DatabaseHelper.GetEntry(copy));
        Assert.Equal(-1, Row(copy));
        // Only the copy is deleted; the original remains.
        Assert.NotNull(DatabaseHelper.GetEntry(date));
    }

    [Fact]
    public void ShortcutsAndADiariumLinkOpenTheEditorOnTheRightEntry()
    {
        DateTime early = DateTime.Today.AddHours(7), late = DateTime.Today.AddHours(9), march = new(2026, 3, 1, 10, 0, 0);
        using var device = Started(() =>
        {
            foreach (var date in new[] { early, late, march })
                DatabaseHelper.SaveEntry(new DiaryEntry(date) { Text = $"<p>{date:HH}</p>" });
        });
        DiaryEntry Shown() => Assert.IsType<DetailsActivity>(device.Top).Entry;

        device.Run(() => DeviceHost.LaunchShortcut("today"));
        // The today shortcut opens the latest of today's entries, which here is late.
        Assert.Equal(late, Shown().DiaryEntryId);
        device.Run(DeviceHost.Back);

        device.Run(() => DeviceHost.LaunchShortcut("newEntry"));
        // The newEntry shortcut opens an entry that is not saved and is at neither stored time.
        Assert.DoesNotContain(Shown().DiaryEntryId, new[] { early, late });
        Assert.Null(DatabaseHelper.GetEntry(Shown().DiaryEntryId));
        device.Run(DeviceHost.Back);

        device.Run(() => DeviceHost.OpenLink(DiaryEntry.LinkPrefix + march.Ticks));
        Assert.Equal(march, Shown().DiaryEntryId);
        Assert.Equal("<p>10</p>", Editor.GetHtml());
        device.Run(DeviceHost.Back);
        device.Run(() => DeviceHost.OpenLink("diarium://view/2026-03-01T10:00:00"));
        Assert.Equal(march, Shown().DiaryEntryId);
        // The link and shortcut activities are off the stack once they have opened the editor.
        Assert.DoesNotContain(DeviceHost.Activities, a => a is ProtocolActivity or ShortcutActivity);

        // The onthisday shortcut opens the entry list instead of the editor.
        device.Run(() => DeviceHost.LaunchShortcut("onthisday"));
        Assert.IsType<EntryListActivity>(device.Top);
    }

    [Theory]
    [InlineData("<p>A <strong>bold</strong> word</p><ul><li>one</li><li>two</li></ul>")]
    [InlineData("<ol><li>x</li><li>y</li></ol><p>after</p>")]
    [InlineData("<ul><li>a</li></ul><ol><li>b</li></ol>")]
    [InlineData("<p>a</p><p></p><p>b</p>")]
    [InlineData("<p><strong><em>bi</em></strong> <u>u</u> <s>s</s> 1 &lt; 2 &amp; 3</p>")]
    [InlineData("<p><a href=\"https://x.org/?a=1&amp;b=2\">link</a> <span style=\"background-color:#FFFF00\">hi</span></p>")]
    public void TheEditorsHtmlComesBackUnchanged(string html)
    {
        using var device = new TestDevice().Start(launch: false);
        // Each input is already in the editor's own HTML form, so converting it to spans and back
        // must reproduce it exactly, escapes and empty paragraphs included.
        Assert.Equal(html, MyHtml.FromHtml(html).ToHtml());
    }

    [Fact]
    public void NestedAndEmptyListsKeepEveryItemOnALineOfItsOwn()
    {
        using var device = new TestDevice().Start(launch: false);
        var nested = MyHtml.FromHtml("<ul><li>a<ul><li>b</li></ul></li><li>c</li></ul>");
        // Each nested item ends up on a line of its own; END_OF_BUFFER_MARKER is trimmed and empty
        // lines are dropped before comparing.
        Assert.Equal(["a", "b", "c"], nested.ToString().Split('\n').Select(x => x.Trim(MyHtml.END_OF_BUFFER_MARKER)).Where(x => x != ""));
        // Writing back flattens the nested item into the outer list.
        Assert.StartsWith("<ul><li>a</li><li>b</li>", nested.ToHtml());
        // printLists renders the items as bullet paragraphs instead of list tags, and the empty
        // paragraphs it adds are removed before comparing.
        Assert.Equal("<p>• a</p><p>• b</p>", MyHtml.FromHtml("<ul><li>a<ul><li>b</li></ul></li></ul>", printLists: true).ToHtml().Replace("<p></p>", ""));

        // An empty list comes back with one empty item, and empty input comes back as one empty
        // paragraph.
        Assert.Equal("<ul><li></li></ul>", MyHtml.FromHtml("<ul></ul>").ToHtml());
        Assert.Equal("<p>x</p><ul><li></li></ul><p>y</p>", MyHtml.FromHtml("<p>x</p><ul><li></li></ul><p>y</p>").ToHtml());
        Assert.Equal("<p></p>", MyHtml.FromHtml("").ToHtml());
    }

    [Fact]
    public void TheListButtonsAndTypingKeepListsAndFormatsInShape()
    {
        using var device = Started();
        Open(device, new DateTime(2026, 3, 1));
        var view = Editor;
        // Replaces the editor's content with html and puts the cursor at cursor, or at the end
        // when no cursor is given.
        void Load(string html, int? cursor = null) => device.Run(() => { view.UpdateHtml(html); view.SetSelection(cursor ?? view.Length()); });

        // The list button on the last item takes it out of the list; on a selection it lists its lines.
        Load("<ul><li>one</li><li>two</li></ul>");
        device.Run(() => DeviceHost.Tap("format_list_bulleted"));
        // Only the item under the cursor, the last one, leaves the list, and the first stays a
        // list item.
        Assert.Equal("<ul><li>one</li></ul><p>two</p>", view.GetHtml());
        Load("<p>a</p><p>b</p>");
        // Selects characters 0 to 3 of "a\nb", which spans both paragraphs.
        device.Run(() => view.SetSelection(0, 3));
        device.Run(() => DeviceHost.Tap("format_list_numbered"));
        Assert.Equal("<ol><li>a</li><li>b</li></ol>", view.GetHtml());

        // A new line at the end of a list is its next item.
        Load("<ul><li>one</li></ul>");
        Type(device, "richtext_view", "\n");
        Type(device, "richtext_view", "two");
        Assert.Equal("<ul><li>one</li><li>two</li></ul>", view.GetHtml());

        // Text typed after bold text is bold; a selection is made bold and plain again.
        Load("<p><strong>bo</strong></p>", 2);
        // Cursor 2 sits at the end of the bold run, so the typed text extends it.
        Type(device, "richtext_view", "ld");
        Assert.Equal("<p><strong>bold</strong></p>", view.GetHtml());
        Load("<p>select word here</p>");
        // Characters 7 to 11 select "word" in "select word here".
        device.Run(() => view.SetSelection(7, 11));
        device.Run(() => DeviceHost.Tap("format_italic"));
        Assert.Equal("<p>select <em>word</em> here</p>", view.GetHtml());
        // Tapping italic again on the same selection makes it plain again.
        device.Run(() => DeviceHost.Tap("format_italic"));
        Assert.Equal("<p>select word here</p>", view.GetHtml());
    }
}

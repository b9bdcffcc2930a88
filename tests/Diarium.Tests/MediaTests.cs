/*
 * Drives the app on a simulated device through attaching, viewing and deleting media, recording
 * audio, the attachments gallery, the map of entry places, geotags read from pictures and the
 * place search. Each test gets its device from Started, which writes a places.json geocoder file
 * into the device's data folder and stores the given entries before anything launches. Editor
 * opens an entry's editor, and Attach queues a file for the picker before it taps the attach menu
 * item. Stored reads the attachments back from the database, and Until pumps the main thread for
 * answers that arrive asynchronously, such as address lookups and place searches.
 */
using System.Text.Json;
using Android.App;
using Android.Gms.Maps;
using Android.Widget;
using Xunit;

namespace Diarium.Tests;

/// <summary>Attachments and the viewer, audio, gallery, map, geotags and place search.</summary>
public class MediaTests
{
    /// <summary>
    /// Key of the main test entry: the editor and Stored look the entry up by this exact value.
    /// </summary>
    static readonly DateTime Day = new(2025, 5, 4, 10, 0, 0);
    /// <summary>
    /// The search test expects the text "berlin" to find exactly the first two places, in this
    /// order. The geotag test expects the address of Alexanderplatz, which is the closest of the
    /// three to 52.52, 13.405.
    /// </summary>
    static readonly (string Name, string Address, double Lat, double Lon)[] Places =
        [("Brandenburger Tor", "Pariser Platz, 10117 Berlin", 52.5163, 13.3777), ("Alexanderplatz", "10178 Berlin", 52.5219, 13.4132), ("Marienplatz", "80331 München", 48.1374, 11.5755)];

    /// <summary>The app on a fresh device, past the first start, with these entries stored; the places file is the device's geocoder data.</summary>
    static TestDevice Started(params DiaryEntry[] entries)
    {
        // launch: false lets the places file and the entries be written before any activity can
        // read them.
        var device = new TestDevice().Start(launch: false);
        // The anonymous objects have lower-case member names, so the JSON keys come out as name,
        // address, lat and lon.
        File.WriteAllText(Path.Combine(device.DataDirectory, "places.json"), JsonSerializer.Serialize(Places.Select(p => new { name = p.Name, address = p.Address, lat = p.Lat, lon = p.Lon })));
        device.Run(() =>
        {
            // StartupCount 1 counts the first start as done, so no onboarding dialog covers the
            // main screen.
            Settings.StartupCount = 1;
            foreach (var entry in entries) DatabaseHelper.SaveEntry(entry);
        });
        // The app launches only after the data above is in place.
        device.Run(DeviceHost.Launch);
        return device;
    }

    static DetailsActivity Editor(TestDevice device, DateTime date)
    {
        // The editor is started from whatever activity is on top, and the intent carries the
        // entry's date. Assert.IsType checks that the editor came to the top and also returns it
        // typed.
        device.Run(() => device.Top.StartActivity(DetailsActivity.GetIntent(date)));
        return Assert.IsType<DetailsActivity>(device.Top);
    }

    static string Write(TestDevice device, string name, byte[] data)
    {
        var path = Path.Combine(device.DataDirectory, name);
        File.WriteAllBytes(path, data);
        return path;
    }

    static void Attach(TestDevice device, string path)
    {
        // The path must be queued before the menu tap, because the attach action takes its file
        // from this queue. Each Attach call queues one path.
        DeviceHost.PickedFiles.Enqueue(path);
        device.Run(() => DeviceHost.MenuItem("action_attach"));
    }

    /// <summary>
    /// The DiaryEntry is built from the date alone, so the lookup depends only on that date.
    /// </summary>
    static List<DiaryMedia> Stored(DateTime entry) => DatabaseHelper.LoadMedia(new DiaryEntry(entry), true, false).ToList();

    static byte[] Png()
    {
        using var png = new MemoryStream();
        // Gives a 2x2 image, which the viewer test sees as "bitmap 2x2". The compression test
        // compares a stored copy with a fresh call, so the bytes must be the same on every call.
        Android.Graphics.ImageFiles.WriteBlankPng(png, 2, 2);
        return png.ToArray();
    }

    /// <summary>A 32x32 photo of random grey at the best quality, the same each time.</summary>
    static byte[] Noise()
    {
        // The fixed seed makes every call return identical bytes, which is needed when a stored
        // copy is compared with a fresh Noise(). Random samples leave JPEG little to drop at
        // quality 100, so re-encoding at a lower quality gives a clearly smaller file.
        var random = new Random(6);
        // Each row is 32 samples wide, at 8 bits and with one colour component.
        var rows = Enumerable.Range(0, 32).Select(_ => { var row = new byte[32]; random.NextBytes(row); return new BitMiracle.LibJpeg.SampleRow(row, 32, 8, 1); }).ToArray();
        using var jpeg = new MemoryStream();
        new BitMiracle.LibJpeg.JpegImage(rows, BitMiracle.LibJpeg.Colorspace.Grayscale).WriteJpeg(jpeg, new BitMiracle.LibJpeg.CompressionParameters { Quality = 100 });
        return jpeg.ToArray();
    }

    /// <summary>A JPEG whose EXIF block says it was taken at 52°31'12"N 13°24'18"E (52.52, 13.405).</summary>
    static byte[] GeotaggedJpeg()
    {
        using var jpeg = new MemoryStream();
        // A plain 16x12 JPEG with no EXIF block. The APP1 segment built below is spliced into it.
        Android.Graphics.Bitmap.CreateBitmap(16, 12, Android.Graphics.Bitmap.Config.Argb8888).Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, jpeg);
        // This is the TIFF header: "MM" for big-endian, the magic 42, and the first IFD at offset
        // 8. All offsets in this block count from the header's first byte.
        var tiff = new List<byte> { (byte)'M', (byte)'M', 0, 42, 0, 0, 0, 8 };
        // These helpers write values high byte first, to match the "MM" byte order.
        void U16(int v) => tiff.AddRange([(byte)(v >> 8), (byte)v]);
        void U32(int v) => tiff.AddRange([(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v]);
        // IFD0 starts at 8 and holds a 2-byte count, one 12-byte entry and a 4-byte next pointer,
        // so it ends at 26. Its single entry is tag 0x8825, type 4 (LONG), count 1, pointing to
        // 26.
        U16(1); U16(0x8825); U16(4); U32(1); U32(26); U32(0);        // IFD0: the GPS IFD at 26
        U16(4);                                                    // GPS IFD: N, latitude, E, longitude
        // Type 2 is ASCII with count 2 ("N" and its terminator). The value field is padded to four
        // bytes, so the string fits inline.
        U16(1); U16(2); U32(2); tiff.AddRange("N\0\0\0"u8.ToArray());
        // The GPS IFD runs from 26 for 2 + 4×12 + 4 = 54 bytes, so its data starts at 80.
        // Latitude's three RATIONALs (type 5) take 24 bytes there, which puts longitude's at 104.
        U16(2); U16(5); U32(3); U32(80);
        U16(3); U16(2); U32(2); tiff.AddRange("E\0\0\0"u8.ToArray());
        U16(4); U16(5); U32(3); U32(104);
        // A next-IFD offset of 0 ends the GPS IFD.
        U32(0);
        // Each value is written as numerator over 1. The sums are 52 + 31/60 + 12/3600 = 52.52 and
        // 13 + 24/60 + 18/3600 = 13.405.
        foreach (var v in new[] { 52, 31, 12, 13, 24, 18 }) { U32(v); U32(1); }
        byte[] app1 = [.. "Exif\0\0"u8.ToArray(), .. tiff];
        byte[] data = jpeg.ToArray();
        // The APP1 segment goes right after the first two bytes, which are the start-of-image
        // marker. Its length field counts its own two bytes, hence the +2, and it is written high
        // byte first.
        return [.. data[..2], 0xFF, 0xE1, (byte)((app1.Length + 2) >> 8), (byte)(app1.Length + 2), .. app1, .. data[2..]];
    }

    /// <summary>Runs the main thread until the condition holds (answers of the network come on their own time).</summary>
    static void Until(Func<bool> condition)
    {
        // The 15-second limit keeps a missing answer from hanging the test, and the assert below
        // then reports it as a failure.
        for (var end = DateTime.Now.AddSeconds(15); !condition() && DateTime.Now < end;) DeviceHost.RunUntilIdle(20, 0, 200);
        Assert.True(condition());
    }

    [Fact]
    public void PicturesAndFilesAreStoredAsTheCompressionSettingSaysAndListedInTheEditor()
    {
        using var device = Started(new DiaryEntry(Day) { Text = "<p>Trip</p>" });
        Editor(device, Day);
        // Under the default setting the PNG is re-encoded as a JPEG: it keeps the name "red", gets
        // the ending .jpg, and its data begins with the JPEG start marker.
        Attach(device, Write(device, "red.png", Png()));
        // A non-image file is stored as type File with its bytes unchanged.
        Attach(device, Write(device, "notes.txt", "hello"u8.ToArray()));
        Attach(device, Write(device, "high.jpg", Noise()));
        // With compression Off, both the PNG and the JPEG are kept byte for byte (media[3] and
        // media[4]).
        device.Run(() => Settings.AttachmentCompression = AttachmentCompression.Off);
        Attach(device, Write(device, "kept.png", Png()));
        Attach(device, Write(device, "kept.jpg", Noise()));
        device.Run(() => Settings.AttachmentCompression = AttachmentCompression.Low);
        Attach(device, Write(device, "low.jpg", Noise()));

        // There are six rows, one for each Attach, whatever the compression setting.
        Assert.Equal(6, ((AndroidX.RecyclerView.Widget.RecyclerView)DeviceHost.FindView("media_list")).ChildCount);
        // The attachments are read back only after leaving the editor.
        device.Run(DeviceHost.Back);
        var media = Stored(Day);
        Assert.Equal(["red.jpg", "notes.txt", "high.jpg", "kept.png", "kept.jpg", "low.jpg"], media.Select(m => m.Name + m.FileEnding));
        Assert.Equal([MediaType.Image, MediaType.File, MediaType.Image, MediaType.Image, MediaType.Image, MediaType.Image], media.Select(m => (MediaType)m.Type));
        Assert.Equal([0xFF, 0xD8], media[0].Data[..2]);
        Assert.Equal("hello"u8.ToArray(), media[1].Data);
        Assert.Equal(Png(), media[3].Data);
        Assert.Equal(Noise(), media[4].Data);
        // Low compression re-encodes at a higher quality than the default. So high.jpg, attached
        // under the default, is the smallest, and low.jpg lies between it and the untouched
        // original.
        Assert.True(media[2].Data.Length < media[5].Data.Length && media[5].Data.Length < Noise().Length, "quality 60 < 85 < the original");
    }

    [Fact]
    public void TheViewerPagesThroughTheMediaAndADeletedAttachmentIsGone()
    {
        var entry = new DiaryEntry(Day) { Text = "<p>Trip</p>" };
        // The Index values set the order, so the image is row 0 and the text file row 1 in both
        // the list and the pager.
        entry.Media = [new() { Type = (int)MediaType.Image, Data = Png(), Name = "red", FileEnding = ".png", Index = 0 }, new() { Type = (int)MediaType.File, Data = [1], Name = "notes", FileEnding = ".txt", Index = 1 }];
        using var device = Started(entry);
        Editor(device, Day);

        // Tapping a row opens the viewer at that attachment.
        device.Run(() => DeviceHost.PickRow("media_list", 0));
        Assert.IsType<MediaActivity>(device.Top);
        Assert.Contains("red.png", DeviceHost.DescribeScreen());
        Assert.Contains("bitmap 2x2", DeviceHost.DescribeScreen());
        device.Run(() => DeviceHost.PickRow("media_pager", 1));
        Assert.Contains("notes.txt", DeviceHost.DescribeScreen());

        device.Run(DeviceHost.Back);
        // A long tap opens the row's context menu. Delete then asks for confirmation before it
        // removes the attachment.
        device.Run(() => DeviceHost.PickRow("media_list", 1, longTap: true));
        device.Run(() => DeviceHost.MenuItem("Delete"));
        device.Run(() => DeviceHost.DialogButton("positive"));
        device.Run(DeviceHost.Back);
        Assert.Equal(["red"], Stored(Day).Select(m => m.Name));
    }

    [Fact]
    public void ARecordingIsStoredAsAudioAndWithoutMicrophoneNoRecorderOpens()
    {
        using var device = Started(new DiaryEntry(Day) { Text = "<p>Trip</p>" });
        Editor(device, Day);
        // With the microphone permission denied, the audio action opens no recorder dialog.
        DeviceHost.DeniedPermissions.Add(Android.Manifest.Permission.RecordAudio);
        device.Run(() => DeviceHost.MenuItem("action_audio"));
        Assert.Empty(DeviceHost.Dialogs);

        DeviceHost.DeniedPermissions.Clear();
        device.Run(() => DeviceHost.MenuItem("action_audio"));
        device.Run(() => DeviceHost.Tap("record_btn"));
        device.Run(() => DeviceHost.Tap("stop_btn"));
        device.Run(() => DeviceHost.DialogButton("positive"));

        var audio = Assert.Single(Stored(Day));
        Assert.Equal((MediaType.Audio, ".m4a"), ((MediaType)audio.Type, audio.FileEnding));
        // Bytes 4 to 8 hold the "ftyp" box that opens MP4-family files such as .m4a.
        Assert.Equal("ftyp"u8.ToArray(), audio.Data[4..8]);
    }

    [Fact]
    public void TheGalleryFiltersByTypeAndATapOpensTheEntry()
    {
        DateTime other = Day.AddDays(1);
        var first = new DiaryEntry(Day) { Text = "<p>One</p>" };
        first.Media = [new() { Type = (int)MediaType.Image, Data = Png(), Name = "a", FileEnding = ".png" }, new() { Type = (int)MediaType.Audio, Data = [1], Name = "talk", FileEnding = ".m4a", Index = 1 }];
        var second = new DiaryEntry(other) { Text = "<p>Two</p>" };
        second.Media = [new() { Type = (int)MediaType.Drawing, Data = Png(), Name = "b", FileEnding = ".png" }];
        using var device = Started(first, second);
        device.Run(() => ((MainActivity)device.Top).OpenDrawer());
        device.Run(() => DeviceHost.Tap("nav_attachments"));
        var grid = (AndroidX.RecyclerView.Widget.RecyclerView)DeviceHost.FindView("resultList");
        // The grid lists all three attachments from both entries.
        Assert.Equal(3, grid.ChildCount);

        // Chip 3 leaves only the audio attachment, and chip 1 leaves two.
        device.Run(() => DeviceHost.PickRow("chip_group", 3));
        Assert.Equal(1, grid.ChildCount);
        Assert.Contains("talk.m4a", DeviceHost.DescribeScreen());
        device.Run(() => DeviceHost.PickRow("chip_group", 1));
        Assert.Equal(2, grid.ChildCount);

        // With this filter, row 0 belongs to the later day's entry, so a tap opens that entry's
        // editor.
        device.Run(() => DeviceHost.PickRow("resultList", 0));
        Assert.Equal(other.Ticks, Assert.IsType<DetailsActivity>(device.Top).Intent.GetLongExtra("date", 0));
    }

    [Fact]
    public void TheMapHasAMarkerPerPlaceAndATapOpensItsEntriesByCount()
    {
        DiaryEntry At(DateTime date, double lat, double lon) { var e = new DiaryEntry(date) { Text = "<p>x</p>" }; e.SetLocation(lat, lon); return e; }
        // The first two entries lie about a metre apart (0.00001° in latitude, 0.00002° in
        // longitude), and the third is in another city. The two markers show that close places
        // share one marker.
        using var device = Started(At(Day, 52.5163, 13.3777), At(Day.AddHours(1), 52.51631, 13.37772), At(Day.AddDays(1), 48.1374, 11.5755));
        device.Run(() => ((MainActivity)device.Top).OpenDrawer());
        device.Run(() => DeviceHost.Tap("nav_map"));
        var map = DeviceHost.Maps.Last();
        Assert.Equal(2, map.Markers.Count);

        // A marker with a single entry opens that entry's editor directly.
        device.Run(() => DeviceHost.TapMarker(map.Markers.ToList().FindIndex(m => m.Position.Latitude < 50)));
        Assert.Equal(Day.AddDays(1).Ticks, Assert.IsType<DetailsActivity>(device.Top).Intent.GetLongExtra("date", 0));
        device.Run(DeviceHost.Back);
        device.Run(() => DeviceHost.TapMarker(map.Markers.ToList().FindIndex(m => m.Position.Latitude > 50)));
        var list = Assert.IsType<EntryListActivity>(device.Top);
        // A marker with several entries opens a list holding all their dates. Order() is applied
        // because the ids come in no fixed order.
        Assert.Equal([Day.Ticks, Day.AddHours(1).Ticks], list.Intent.GetLongArrayExtra("ids").Order());
    }

    [Fact]
    public void APicturesPlaceGoesOnTheEntryAsTheSettingSaysAndShowsAsItsAddress()
    {
        // There is one entry for each value the geotag setting takes during the test.
        using var device = Started(new DiaryEntry(Day) { Text = "<p>a</p>" }, new DiaryEntry(Day.AddDays(1)) { Text = "<p>b</p>" }, new DiaryEntry(Day.AddDays(2)) { Text = "<p>c</p>" });
        string picture = Write(device, "geo.jpg", GeotaggedJpeg());

        var asked = Editor(device, Day);
        Attach(device, picture);
        // While the setting is still unset, attaching a geotagged picture asks whether to use its
        // place.
        Assert.Contains("Add your location to this entry?", DeviceHost.DescribeScreen());
        // Ticking the confirm box makes the answer permanent, which the check of
        // Settings.AddFoundGeotag after it shows.
        device.Run(() => DeviceHost.Check("confirmCheckBox", true));
        device.Run(() => DeviceHost.DialogButton("positive"));
        // Rounding to 6 places absorbs the floating-point error in the degree, minute and second
        // sum.
        Assert.Equal((52.52, 13.405), (Math.Round(asked.Entry.Latitude, 6), Math.Round(asked.Entry.Longitude, 6)));
        // The address appears quoted on screen once the lookup answers.
        Until(() => DeviceHost.DescribeScreen().Contains("\"Alexanderplatz, 10178 Berlin\""));
        Assert.Equal(AddFoundGeotag.True, Settings.AddFoundGeotag);

        device.Run(DeviceHost.Back);
        var always = Editor(device, Day.AddDays(1));
        Attach(device, picture);
        // With the setting True, no dialog is shown and the location is set at once.
        Assert.Empty(DeviceHost.Dialogs);
        Assert.True(always.Entry.HasLocation);

        device.Run(() => Settings.AddFoundGeotag = AddFoundGeotag.False);
        device.Run(DeviceHost.Back);
        var never = Editor(device, Day.AddDays(2));
        Attach(device, picture);
        Assert.False(never.Entry.HasLocation);
        device.Run(DeviceHost.Back);
        // Each entry saved its own outcome: the first two have a location and the third none.
        Assert.Equal([true, true, false], new[] { Day, Day.AddDays(1), Day.AddDays(2) }.Select(d => DatabaseHelper.GetEntry(d).HasLocation));
    }

    [Fact]
    public void EachProviderFindsThePlacesAskedForAndThePickedOneGoesOnTheEntry()
    {
        var store = new Services.Store();
        foreach (var p in Places) store.Add("places", "places", new { name = p.Name, address = p.Address, lat = p.Lat, lon = p.Lon });
        var (services, address) = Services.ServicesApp.Start(store);
        Environment.SetEnvironmentVariable(Xamarin.Android.Net.AndroidMessageHandler.RedirectVariable, address);
        try
        {
            using var device = Started(new DiaryEntry(Day) { Text = "<p>Trip</p>" });
            var editor = Editor(device, Day);
            // Each round picks one search provider in the location dialog and searches for the
            // same text.
            for (int provider = 0; provider < LocationSearch.Providers.Length; provider++)
            {
                device.Run(() => DeviceHost.MenuItem("action_location"));
                device.Run(() => DeviceHost.PickRow("location_provider", provider));
                var box = (AutoCompleteTextView)DeviceHost.FindView("location_box");
                device.Run(() => DeviceHost.Type("location_box", "berlin", false));
                Until(() => box.IsPopupShowing);
                Assert.Equal(["Brandenburger Tor", "Alexanderplatz"], Enumerable.Range(0, box.Adapter.Count).Select(i => box.Adapter.GetItem(i).ToString()));
                Assert.Contains("Pariser Platz, 10117 Berlin", DeviceHost.DescribeScreen());

                // Even-numbered providers pick row 0 and odd ones row 1, so both rows and both
                // coordinate pairs get checked.
                var (lat, lon) = provider % 2 == 0 ? (52.5163, 13.3777) : (52.5219, 13.4132);
                device.Run(() => DeviceHost.PickRow("location_box", provider % 2));
                Until(() => editor.Entry.Latitude == lat && editor.Entry.Longitude == lon);
                // A dialog here would mean the pick failed or asked something.
                Assert.Empty(DeviceHost.Dialogs);
            }
            string[] Asked() => store.Items("places", "searches").Select(x => x["host"] + " " + x["q"]).ToArray();
            // Distinct keeps first-seen order, so the hosts must appear in the same order as the
            // providers.
            Assert.Equal(["photon.komoot.io", "geocode-api.arcgis.com", "autosuggest.search.hereapi.com", "api.mapbox.com", "places.googleapis.com"], Asked().Select(x => x.Split(' ')[0]).Distinct());
            // Every recorded search carried the typed text.
            Assert.All(Asked(), x => Assert.EndsWith(" berlin", x));

            // An empty text asks nothing and suggests nothing.
            device.Run(() => DeviceHost.MenuItem("action_location"));
            // The count of searches before this step, so that any new request would show.
            int asked = Asked().Length;
            // Text of only spaces counts as empty.
            device.Run(() => DeviceHost.Type("location_box", "  ", false));
            Assert.False(((AutoCompleteTextView)DeviceHost.FindView("location_box")).IsPopupShowing);
            Assert.Equal(asked, Asked().Length);

            // A text that matches nothing suggests nothing, also with Google, whose answer then has no list.
            device.Run(() => DeviceHost.PickRow("location_provider", 4));
            // Counts the earlier toasts, so that any error toast from this search would show.
            int toasts = DeviceHost.Log.Count(l => l.StartsWith("Toast"));
            device.Run(() => DeviceHost.Type("location_box", "nowhere", false));
            Until(() => Asked().Length == asked + 1);
            // Extra idle time lets a late popup or toast appear before the checks below.
            DeviceHost.RunUntilIdle(500);
            Assert.False(((AutoCompleteTextView)DeviceHost.FindView("location_box")).IsPopupShowing);
            Assert.Equal(toasts, DeviceHost.Log.Count(l => l.StartsWith("Toast")));
        }
        finally
        {
            Environment.SetEnvironmentVariable(Xamarin.Android.Net.AndroidMessageHandler.RedirectVariable, null);
            // Runs the stop on the thread pool and blocks until it completes.
            Task.Run(() => services.StopAsync(new CancellationToken(true))).Wait();
        }
    }
}

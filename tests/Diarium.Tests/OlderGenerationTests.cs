/*
 * Edits a tag's colour: a tag stored with #673AB7 is opened through the tag list's context menu.
 * There the palette marks only that colour with an icon. The custom colour dialog fills in its hex
 * digits without the "#", and the typed lower-case hex is stored upper-case with a leading "#".
 */
using Android.App;
using Android.Widget;
using Google.Android.Material.Button;
using Xunit;

namespace Diarium.Tests;

/// <summary>Classes of the first commit that stand beside a newer one, where the app joins them.</summary>
public class OlderGenerationTests
{
    [Fact]
    public void TheCustomColourWheelStartsFromTheTagsColourMarkedInThePaletteAndStoresTheTypedOne()
    {
        using var device = new TestDevice().Start(launch: false);
        var walk = new DateTime(2025, 12, 13, 9, 0, 0);
        device.Run(() =>
        {
            // Past the first start, so no onboarding dialog opens.
            Settings.StartupCount = 1;
            var entry = new DiaryEntry(walk) { Text = "<p>Walk</p>" };
            DatabaseHelper.SaveEntry(entry);
            var tag = DiaryTag.New("Outdoors", DiaryTagType.Tag);
            tag.Color = "#673AB7";
            DatabaseHelper.SaveTags(entry, [tag]);
        });
        device.Run(DeviceHost.Launch);
        device.Run(() => DeviceHost.Tap("toolbar"));
        device.Run(() => DeviceHost.Tap("nav_tags"));
        device.Run(() => DeviceHost.PickRow("resultList", 0, longTap: true));
        device.Run(() => DeviceHost.MenuItem("Rename tag"));
        device.Run(() => DeviceHost.Tap("colorLabel"));
        var palette = ((GridLayout)DeviceHost.FindView("color_grid")).Walk().OfType<MaterialButton>().ToList();
        // Only the button of the current colour carries an icon, and each button's Tag holds its
        // hex value.
        Assert.Equal(["#673AB7"], palette.Where(b => b.Icon != null).Select(b => b.Tag.ToString()));

        device.Run(() => DeviceHost.DialogButton("Custom colour"));
        var hex = DeviceHost.Dialogs.Last().contentView.Walk().OfType<EditText>().Single();
        Assert.Equal("673AB7", hex.Text);
        // Selecting all first makes the typed text replace the pre-filled digits.
        device.Run(() => { hex.RequestFocus(); hex.SelectAll(); hex.Type("2e7d32"); });
        device.Run(() => DeviceHost.DialogButton("positive"));
        // Two confirmations are needed before the new colour reaches the database.
        device.Run(() => DeviceHost.DialogButton("positive"));
        Assert.Equal("#2E7D32", DatabaseHelper.GetEntry(walk).Tags.Single().Color);
    }
}

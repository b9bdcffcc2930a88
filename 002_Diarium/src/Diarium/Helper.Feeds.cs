using Android.Database;
using MeltaRo;

namespace Diarium;

/// <summary>
/// Day data from the device for FeedClient.GetAllFeeds: calendar appointments, camera roll and the
/// Working Hours app.
/// </summary>
static partial class Helper
{
    /// <summary>
    /// Package of the companion app "Working Hours" that answers GetWorkingHoursBroadcast.
    /// </summary>
    const string WorkingHoursPackage = "zenvafen.workinghours";

    /// <summary>
    /// Adds the day's appointments of the visible device calendars (read in the background).
    /// </summary>
    public static void GetCalendarAppointments(DiaryEntry entry)
    {
        if (Tools.HasPermission(Android.Manifest.Permission.ReadCalendar))
            CalendarHelper.GetCalendars(entry);
    }

    /// <summary>
    /// Adds the photos and videos taken on the entry's day as camera roll media, oldest first (read
    /// in the background). Without the permission nothing is read.
    /// </summary>
    public static void GetCameraRoll(DiaryEntry entry)
    {
        if (!HasCameraRollPermission)
            return;

        DateTime date = entry.DiaryEntryId.Date;
        Task.Run(() =>
        {
            long start = date.ToAndroidMillis();
            long end = date.AddDays(1).ToAndroidMillis();

            List<(long Taken, DiaryMedia Media)> found = [];
            found.AddRange(QueryCameraRoll(Android.Provider.MediaStore.Images.Media.ExternalContentUri, MediaType.CameraRoll_Photo, start, end, entry));
            found.AddRange(QueryCameraRoll(Android.Provider.MediaStore.Video.Media.ExternalContentUri, MediaType.CameraRoll_Video, start, end, entry));

            List<DiaryMedia> media = found.OrderBy(x => x.Taken).Select(x => x.Media).ToList();
            if (media.Count > 0)
                Tools.RunOnUiThread(() => entry.AllMedia.AddRange(media));
        });
    }

    static List<(long, DiaryMedia)> QueryCameraRoll(Android.Net.Uri contentUri, MediaType type, long start, long end, DiaryEntry entry)
    {
        List<(long, DiaryMedia)> result = [];
        string[] projection = [Android.Provider.MediaStore.Images.Media.InterfaceConsts.Id, Android.Provider.MediaStore.Images.Media.InterfaceConsts.DateTaken];
        ICursor cursor = Application.Context.ContentResolver.Query(contentUri, projection,
            Android.Provider.MediaStore.Images.Media.InterfaceConsts.DateTaken + " >= ? AND " + Android.Provider.MediaStore.Images.Media.InterfaceConsts.DateTaken + " < ?",
            [start.ToString(CultureInfo.InvariantCulture), end.ToString(CultureInfo.InvariantCulture)],
            Android.Provider.MediaStore.Images.Media.InterfaceConsts.DateTaken + " ASC");
        if (cursor == null)
            return result;

        try
        {
            int idIndex = cursor.GetColumnIndexOrThrow(Android.Provider.MediaStore.Images.Media.InterfaceConsts.Id);
            int takenIndex = cursor.GetColumnIndexOrThrow(Android.Provider.MediaStore.Images.Media.InterfaceConsts.DateTaken);
            while (cursor.MoveToNext())
            {
                long taken = cursor.GetLong(takenIndex);
                // Checked here too, so the day's bounds hold whatever the provider does with the
                // selection.
                if (taken < start || taken >= end)
                    continue;

                long id = cursor.GetLong(idIndex);
                result.Add((taken, new DiaryMedia
                {
                    Type = (int)type,
                    Id = id,
                    FilePath = ContentUris.WithAppendedId(contentUri, id),
                    Name = "",
                    FileEnding = "",
                    DiaryEntry = entry,
                    DiaryEntryId = entry.DiaryEntryId,
                }));
            }
        }
        finally
        {
            cursor.Close();
        }

        return result;
    }

    /// <summary>
    /// The request to the Working Hours app for the hours of a day. It answers with the broadcast
    /// that WorkingHoursReceiver takes, carrying the same "Date" (yyyyMMdd).
    /// </summary>
    public static Intent GetWorkingHoursBroadcast(DateTime date) =>
        new Intent(WorkingHoursPackage + ".GET_WORKINGHOURS")
            .SetPackage(WorkingHoursPackage)
            .PutExtra("Date", date.ToNotificationId());

    /// <summary>
    /// Asks the Working Hours app for the hours of the entry's day.
    /// </summary>
    public static void GetWorkingHours(DiaryEntry entry) =>
        Application.Context.SendBroadcast(GetWorkingHoursBroadcast(entry.DiaryEntryId.Date));
}

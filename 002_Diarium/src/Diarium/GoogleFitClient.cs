/*
 * Pulls a day's sleep sessions and step count from the Google Fit REST API and turns them into
 * diary events for one entry. Connect runs the OAuth flow for the two read scopes, Init restores
 * saved credentials, and GetDataImpl refreshes the token, then issues the sleep and step requests
 * in parallel, each only when the granted scope allows it. Both tasks append to one shared list
 * under a lock, and events reach the entry only after both finish. Authorization errors lead to
 * Reauthorize; other failures leave the entry unchanged.
 */
using MeltaRo;
using System.Net.Http.Headers;
using System.Net.Http.Json;

namespace Diarium;

internal sealed class GoogleFitClient : FeedClient
{
    public static readonly GoogleFitClient Current = new();

    /// <summary>
    /// Null until Connect succeeds or Init restores it; Disconnect clears it, and GetDataImpl
    /// dereferences it without a null check.
    /// </summary>
    private GoogleOAuthResponse? credentials;

    protected override string VaultID => "GoogleFit";

    protected override void Init(string json)
    {
        // Rebuilds the credentials from the saved JSON string through the source-generated
        // GoogleJsonContext.
        credentials = json.Deserialize(GoogleJsonContext.Default.GoogleOAuthResponse);
    }

    public override void Disconnect()
    {
        base.Disconnect();
        credentials = null;
    }

    public override async Task Connect()
    {
        if (!CanConnect()) return;
        try
        {
            credentials = await GoogleDriveHelper.AuthenticateAsync(
                "https://www.googleapis.com/auth/fitness.activity.read https://www.googleapis.com/auth/fitness.sleep.read",
                VaultID).ConfigureAwait(false);

            // A null result from authentication leaves the client logged out instead of throwing.
            IsLoggedIn = credentials != null;
        }
        catch (SyncUserCancelException)
        {
            // A cancelled sign-in clears all state, the same as an explicit disconnect.
            Disconnect();
        }
        catch { }
    }

    protected override async Task GetDataImpl(DiaryEntry entry)
    {
        try
        {
            var date = entry.DiaryEntryId.Date;
            var events = new List<DiaryEvent>();

            // Tags the credentials with this feed's vault ID before the refresh and request
            // helpers receive them.
            credentials!.Service = VaultID;
            await GoogleDriveHelper.RefreshTokenIfNeeded(credentials).ConfigureAwait(false);

            await Task.WhenAll(
                credentials.scope?.Contains("https://www.googleapis.com/auth/fitness.sleep.read") ?? true ? Task.Run(async () =>
                {
                    var url = "https://www.googleapis.com/fitness/v1/users/me/sessions";
                    // The query window runs from the entry's date to one day later, in UTC and in
                    // round-trip (O) format.
                    url += $"?startTime={date.ToUniversalTime():O}&endTime={date.ToUniversalTime().AddDays(1):O}";
                    url += "&fields=session(startTimeMillis,endTimeMillis)&activityType=72";
                    var data = await GoogleDriveHelper.SendRequest(HttpMethod.Get, url,
                        credentials!,
                        GoogleJsonContext.Default.GoogleSessions).ConfigureAwait(false);

                    foreach (var session in data.session ?? [])
                    {
                        var end = DateTimeOffset.FromUnixTimeMilliseconds(session.endTimeMillis).ToLocalTime().DateTime;
                        // A session is kept only when it ends on the entry's local date, so a
                        // night that starts the evening before is credited to the morning it ends.
                        if (end.Date != date) continue;

                        var start = DateTimeOffset.FromUnixTimeMilliseconds(session.startTimeMillis).ToLocalTime().DateTime;
                        var content = $"{Localized.L("Sleep")}: {start.ToShortTimeStringFixed()} - {end.ToShortTimeStringFixed()}";
                        // Both tasks may add at the same time, hence the lock on the shared list.
                        lock (events) events.Add(new DiaryEvent(EventType.GoogleFit) { Content = content });
                    }
                }) : Task.CompletedTask,

                credentials.scope?.Contains("https://www.googleapis.com/auth/fitness.activity.read") ?? true ? Task.Run(async () =>
                 {
                     var url = "https://www.googleapis.com/fitness/v1/users/me/dataset:aggregate?fields=bucket(dataset(point(value(intVal))))";
                     var data = await GoogleDriveHelper.SendRequest(HttpMethod.Post, url,
                        credentials!,
                        GoogleJsonContext.Default.AggregateResponse,
                        content: JsonContent.Create(new AggregateRequest
                        {
                            aggregateBy =
                             [
                                 new AggregateBy { dataTypeName = "com.google.step_count.delta" }
                             ],
                            bucketByTime = new BucketByTime { durationMillis = (long)TimeSpan.FromDays(1).TotalMilliseconds },
                            startTimeMillis = date.ToUnixTimeMilliseconds(),
                            endTimeMillis = date.AddDays(1).ToUnixTimeMilliseconds(),
                        }, GoogleJsonContext.Default.AggregateRequest)).ConfigureAwait(false);

                     // Reads the first value of the first point of the first dataset of the first
                     // bucket; an empty or null list at any level yields null.
                     var steps = data.bucket.FirstOrDefault()
                     ?.dataset?.FirstOrDefault()
                     ?.point?.FirstOrDefault()
                     ?.value?.FirstOrDefault()
                     ?.intVal;
                     // False for both null and zero, so a day without recorded steps adds no
                     // event; 8432 steps formats as 8,432 under N0 in an English culture.
                     if (steps > 0)
                     {
                         lock (events) events.Add(new DiaryEvent(EventType.GoogleFit) { Content = string.Format(Localized.L("Steps"), steps.Value.ToString("N0")) });
                     }
                 }) : Task.CompletedTask
                ).ConfigureAwait(false);
            // Reached only when both tasks succeed; if either throws, Task.WhenAll rethrows and no
            // events from this call are added.
            AddEvents(entry, events);
        }
        catch (Exception e)
        {
            // Only rejected or malformed grants and HTTP 401 API errors lead to reauthorization;
            // any other exception ends the call with no events.
            if (e is OAuthException { Response.error: "invalid_grant" or "invalid_request" }
                or SyncException<GoogleError> { Error.error.code: 401 })
            {
                await Reauthorize(entry).ConfigureAwait(false);
            }
        }
    }
}

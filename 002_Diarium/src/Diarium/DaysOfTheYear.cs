/*
 * Fetches the observance days for a diary entry's date from the daysoftheyear API on a background
 * task. Only items whose type is "day" are kept, with their HTML-decoded names and links, and they
 * are appended to the entry's events on the UI thread. The task is not awaited, so LoadDays
 * returns at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using MeltaRo;

namespace Diarium
{
	internal static class DaysOfTheYearClient
	{
		public static void LoadDays(DiaryEntry entry) => _ = Task.Run(async () =>
		{
			// The quoted slashes are emitted literally, so 5 March 2024 becomes
			// .../date/2024/03/05/.
			string url = $"https://www.daysoftheyear.com/api/v1/date/{entry.DiaryEntryId:yyyy'/'MM'/'dd}/";

			using HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
			requestMessage.Headers.Add("X-Api-Key", "DAYSOFTHEYEAR_API_KEY");

			using HttpResponseMessage response = await Tools.HttpClient.SendAsync(requestMessage).ConfigureAwait(false);
			DaysOfTheYearResponse result = await response.Content.ReadFromJsonAsync(FeedsJsonContext.Default.DaysOfTheYearResponse).ConfigureAwait(false);
			// The query is lazy: Any() enumerates it once, and AddRange enumerates it again later
			// on the UI thread.
			IEnumerable<DiaryEvent> events = result.data.Where(x => x.type == "day").Select(day => new DiaryEvent(EventType.DaysOfTheYear)
			{
				Content = WebUtility.HtmlDecode(day.name),
				Link = day.url,
			});

			if (events.Any())
				Tools.RunOnUiThread(() => entry.AllEvents.AddRange(events));
		});
	}

	internal sealed class DaysOfTheYearResponse
	{
		public List<DayOfTheYear> data { get; set; }
	}

	internal sealed class DayOfTheYear
	{
		public string name { get; set; }
		public string url { get; set; }
		public string type { get; set; }
	}
}

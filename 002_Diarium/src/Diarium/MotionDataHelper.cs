/*
 * Signs in to Google Fit and reads a diary day's step total into a motion-data event.
 * ReadStepsAsync authorizes with a token stored under the UserName key, opens a FitnessService and
 * asks GetStepsForEntryAsync for the day's aggregated step count. LogoutAsync deletes that stored
 * token, so the next read asks for sign-in again. Success is reported as true and any exception as
 * false.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Fitness.v1;
using Google.Apis.Http;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using MeltaRo;

namespace Diarium
{
	public static class MotionDataHelper
	{
		/// <summary>
		/// Key under which GoogleDataStore keeps the OAuth token; LogoutAsync must use the same key
		/// to clear it.
		/// </summary>
		private const string UserName = "GoogleFit";

		public static async Task<bool> ReadStepsAsync(DiaryEntry entry, FragmentActivity activity)
		{
			try
			{
				UserCredential credential = await GoogleWebAuthorizationBroker.AuthorizeAsync(
				new ClientSecrets() { ClientId = "YOUR_CLIENT_ID.apps.googleusercontent.com", ClientSecret = null },
				new[] { FitnessService.Scope.FitnessActivityRead },
				UserName,
				CancellationToken.None,
				new GoogleDataStore(),
				new GoogleCodeReceiver("YOUR_CLIENT_ID", activity));
				var initializer = new BaseClientService.Initializer
				{
					HttpClientInitializer = credential,
					ApplicationName = "Diarium",
					HttpClientFactory = new GoogleHttpClientFactory()
				};
				using (var fitnessService = new FitnessService(initializer))
				{
					// A null entry makes the call a sign-in only: authorization has already run,
					// so true is returned without reading data.
					if (entry == null)
					{
						return true;
					}

					UsersResource.DatasetResource user = fitnessService.Users.Dataset;
					// Requests daily step deltas for the entry's day, from its date at midnight to
					// the next midnight, in one-day buckets.
					await user.Aggregate(new Google.Apis.Fitness.v1.Data.AggregateRequest
					{
						AggregateBy = new System.Collections.Generic.List<Google.Apis.Fitness.v1.Data.AggregateBy>
					{
						new Google.Apis.Fitness.v1.Data.AggregateBy
						{
							DataTypeName = "com.google.step_count.delta"
						}
					},
						BucketByTime = new Google.Apis.Fitness.v1.Data.BucketByTime
						{
							DurationMillis = (long)TimeSpan.FromDays(1).TotalMilliseconds
						},

						StartTimeMillis = entry.DiaryEntryId.Date.ToUnixTimeMilliseconds(),
						EndTimeMillis = entry.DiaryEntryId.Date.AddDays(1).ToUnixTimeMilliseconds()
					}, "me").ExecuteAsync();

					var s = await GetStepsForEntryAsync(fitnessService, entry);
					if (s != null)
					{
						entry.AllEvents.Add(s);
						// Steps always join AllEvents; only for a day other than today are they
						// also added to Events, with the entry marked as pending when an entry
						// exists at its DateTime or was already pending.
						if (entry.DiaryEntryId.Date != DateTime.Today)
						{
							entry.PendingChanges = entry.PendingChanges || DatabaseHelper.HasEntryAtDateTime(entry.DiaryEntryId);
							entry.Events.Add(s);
						}
					}

					return true;
				}
			}
			catch (Exception e)
			{
				if (activity != null)
				{
					if (e.Message == "UserCancel" || e.Message == "no ui for auth")
					{
						// A cancelled or impossible sign-in turns the motion-data feature off (the
						// Google Fit feed, kept under the same "GoogleFit" key); any other failure
						// just returns false.
						GoogleFitClient.Current.Disconnect();
					}
				}

				return false;
			}
		}

		private static async Task<DiaryEvent> GetStepsForEntryAsync(FitnessService fitnessService, DiaryEntry entry)
		{
			UsersResource.DatasetResource user = fitnessService.Users.Dataset;
			// Takes the first int value of the first point of the first dataset of the first
			// bucket; a missing level anywhere in the null-conditional chain makes steps null.
			int? steps = (await user.Aggregate(new Google.Apis.Fitness.v1.Data.AggregateRequest
			{
				AggregateBy = new System.Collections.Generic.List<Google.Apis.Fitness.v1.Data.AggregateBy>
				{
					new Google.Apis.Fitness.v1.Data.AggregateBy{DataTypeName = "com.google.step_count.delta"}
				},
				BucketByTime = new Google.Apis.Fitness.v1.Data.BucketByTime
				{
					DurationMillis = (long)TimeSpan.FromDays(1).TotalMilliseconds
				},
				StartTimeMillis = entry.DiaryEntryId.Date.ToUnixTimeMilliseconds(),
				EndTimeMillis = entry.DiaryEntryId.Date.AddDays(1).ToUnixTimeMilliseconds()
			}, "me").ExecuteAsync().ConfigureAwait(false))?.Bucket?.FirstOrDefault()?.Dataset?.FirstOrDefault()
				?.Point?.FirstOrDefault()?.Value?.FirstOrDefault()?.IntVal;
			// A null or zero count compares false against 0, so no event is made; e.g. 4210 steps
			// gives an event whose Content is "4210".
			return steps > 0 ? new DiaryEvent(EventType.MotionData){DiaryEntryId = entry.DiaryEntryId, Content = steps.ToString()} : null;
		}

		public static Task LogoutAsync()
		{
			return new GoogleDataStore().DeleteAsync<object>(UserName);
		}
	}
}

/*
 * Builds the home-screen widget views for the On This Day and Flashback providers and refreshes
 * placed widgets on demand. UpdateWidgets sends each provider type an update broadcast, which
 * arrives in OnUpdate; OnUpdate asks the subclass for views per widget id, and both subclasses
 * delegate to CreateWidget. CreateWidget returns one of three layouts: a Pro prompt, a message
 * when there are no entries or a login method is set, or a stack of entries. On Android 12+ the
 * stack items are built here via GetViewForEntry; older versions pass the entry ticks to
 * StackWidgetService in a content URI. Tapping an item merges its "date" extra into one shared
 * template intent that opens DetailsActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;

using Bumptech.Glide;
using Bumptech.Glide.Load.Resource.Bitmap;

using Java.Lang;
using Java.Util.Concurrent;

using MeltaRo;
using static MeltaRo.Localized;

namespace Diarium;
abstract class BaseWidget : AppWidgetProvider
{
	// ---------- Static helpers

	public static void UpdateWidgets()
	{
		// Refresh any existing widgets of both types
		Context ctx = Application.Context;
		UpdateWidgetsOfType(ctx, typeof(OnThisDayWidget));
		UpdateWidgetsOfType(ctx, typeof(FlashbackWidget));
	}
	/// <summary>
	/// Looks up the placed instances of the given provider class and sends no broadcast when none
	/// exist.
	/// </summary>
	static void UpdateWidgetsOfType(Context ctx, Type type)
	{
		var widget = new ComponentName(ctx, Class.FromType(type));
		int[] ids = AppWidgetManager.GetInstance(ctx).GetAppWidgetIds(widget);
		if (ids.Length == 0)
			return;

		// An explicit intent carrying the update action and the ids makes that provider's OnUpdate
		// run for exactly those widgets.
		ctx.SendBroadcast(new Intent(ctx, type).SetAction(AppWidgetManager.ActionAppwidgetUpdate).PutExtra(AppWidgetManager.ExtraAppwidgetIds, ids));
	}

	// ---------- Public methods

	public override async void OnUpdate(Context? context, AppWidgetManager? appWidgetManager, int[]? appWidgetIds)
	{
		// The async void override returns at the first await, so GoAsync keeps the broadcast alive
		// until Finish runs in the finally block, even after an exception.
		var pendingResult = GoAsync();
		try
		{
			foreach (var id in appWidgetIds!)
			{
				// Views are built anew for every id, so each Flashback widget queries its own
				// random entry.
				RemoteViews views = await BuildRemoteViews(context!);
				appWidgetManager!.UpdateAppWidget(id, views);
			}
		}
		catch (System.Exception ex)
		{
			// An exception stops the loop, so ids after the failing one keep their previous views.
			ex.LogException(nameof(BaseWidget));
		}
		finally
		{
			pendingResult?.Finish();
		}
	}

	// ---------- Derived classes must supply this

	protected abstract Task<RemoteViews> BuildRemoteViews(Context context);
	internal static async Task<RemoteViews> CreateWidget(Context ctx, bool isOnThisDay)
	{
		// ---------- Non-Pro message
		if (!App.IsProVersion)
		{
			RemoteViews rv = new(ctx.PackageName, Resource.Layout.WidgetBase);
			rv.SetTextViewText(Android.Resource.Id.Text1, L(Resource.String.BecomeAProPart3));
			rv.SetTextViewText(Android.Resource.Id.Text2, L(Resource.String.BecomeAProPart2));

			// Each PendingIntent here uses its own request code (-100, -101, -102, -103, 1), so
			// the system does not treat any two of them as the same intent.
			PendingIntent pendingIntent = TaskStackBuilder.Create(ctx).
												AddNextIntent(MainActivity.GetIntent(ctx).SetAction("showPro")).       // Shows Pro page
												GetPendingIntent(-100, PendingIntentFlags.Immutable)!;

			rv.SetOnClickPendingIntent(Android.Resource.Id.Background, pendingIntent);
			return rv;
		}

		// ---------- Load entries (OnThisDay only for today’s date)
		List<DiaryEntry> entries = isOnThisDay ? DatabaseHelper.GetOnThisDay(DateTime.Today, "DiaryEntryId,Heading,Text") :
										 DatabaseHelper.GetRandomEntries(1);

		// ---------- No entries, or not logged in
		if (entries.Count == 0 || Settings.LoginMethod != LoginMethod.None)
		{
			RemoteViews rv = new(ctx.PackageName, Resource.Layout.WidgetBase);
			rv.SetTextViewText(Android.Resource.Id.Text1, L(isOnThisDay ? Resource.String.NoEntriesOnThisDay : Resource.String.NoEntries));
			// The count is shown only when entries exist but a login method is set, e.g. three
			// matching entries yield the login message formatted with 3.
			rv.SetTextViewText(Android.Resource.Id.Text2, entries.Count == 0 ? L(Resource.String.ClickToCreateNewEntry) : string.Format(L(Resource.String.LogInToSeeEntries), entries.Count));

			// On This Day opens today's entry list; Flashback opens its random entry when there is
			// one, otherwise just the main activity stack.
			PendingIntent pendingIntent = isOnThisDay ?
				EntryListActivity.GetOnThisDayPendingIntent(ctx, DateTime.Today, -101) :
				entries.FirstOrDefault() is {} e ?
				MainActivity.GetStackBuilder(ctx).AddNextIntent(DetailsActivity.GetIntent(e.DiaryEntryId)).        // Shows entry
					GetPendingIntent(-102, PendingIntentFlags.Immutable)! :
				MainActivity.GetStackBuilder(ctx).GetPendingIntent(-103, PendingIntentFlags.Immutable)!;

			rv.SetOnClickPendingIntent(Android.Resource.Id.Background, pendingIntent);
			return rv;
		}


		// ---------------- Main entry display Widget ----------------

		RemoteViews rvMain = new(ctx.PackageName, Resource.Layout.WidgetStackView);

		// Sort entries by DiaryEntryId descending
		var orderedEntries = entries.OrderByDescending(x => x.DiaryEntryId);
		
		if (OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.S))
		{
			// Android 12+: use RemoteCollectionItems
			var itemsBuilder = new RemoteViews.RemoteCollectionItems.Builder().SetHasStableIds(true);
			// Item building runs off the calling thread because GetViewForEntry waits on a Glide
			// image future.
			await Task.Run(() =>
			{
				// Repeats the version check inside the lambda so the Android 12 API calls are
				// guarded there as well.
				if (!OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.S))
					return;
				foreach (var entry in orderedEntries)
					itemsBuilder.AddItem(
						entry.DiaryEntryId.Ticks,
						GetViewForEntry(ctx, entry)
					);
			});
			rvMain.SetRemoteAdapter(Android.Resource.Id.Background, itemsBuilder.Build()!);
		}
		else
		{
			// Older versions: use StackWidgetService via intent
			string dataParam = string.Join(',', orderedEntries.Select(x => x.DiaryEntryId.Ticks));
			var serviceIntent = new Intent(ctx, typeof(StackWidgetService)).
								SetData(Android.Net.Uri.FromParts(ContentResolver.SchemeContent, dataParam, null));
			rvMain.SetRemoteAdapter(Android.Resource.Id.Background, serviceIntent);
		}

		// Opening a entry via the Widget
		rvMain.SetPendingIntentTemplate(Android.Resource.Id.Background,
				MainActivity.GetStackBuilder(ctx).AddNextIntent(new Intent(ctx, typeof(DetailsActivity))).    // Shows entry
					GetPendingIntent(1, OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.S) ? 
						PendingIntentFlags.Mutable : 0
							)!);
		return rvMain;
	}

	/// <summary>
	/// A null entry yields the empty entry layout with no content and no click handling.
	/// </summary>
	public static RemoteViews GetViewForEntry(Context ctx, DiaryEntry entry)
	{
		RemoteViews item = new(ctx.PackageName, Resource.Layout.WidgetStackViewEntry);

		if (entry is not null)
		{
			item.SetViewVisibility(Resource.Id.Header, Tools.SetVisible(entry.HeaderVisible));
			item.SetTextViewText(Resource.Id.Header, entry.Heading);
			item.SetTextViewText(Resource.Id.TextView, MyHtml.FromHtml(entry.Text, true, false)!);
			item.SetTextViewText(Resource.Id.TextDate, entry.GetTitleDate(false, false, true));

			// Only the extra is set because the click target and activity come from the template
			// on the collection.
			item.SetOnClickFillInIntent(Resource.Id.WidgetStackViewEntry, new Intent().PutExtra("date", entry.DiaryEntryId.Ticks));   // This is a PendingIntentTemplate so just pass the EXTRA

			byte[]? imageData = entry.GetFirstImageMediaData();
			if (imageData is not null)
			{
				item.SetViewVisibility(Resource.Id.WidgetImage, ViewStates.Visible);
				// The image is center-cropped to a 70 dp square with 8 dp rounded corners.
				int size = Tools.DpToPxRounded(70);
				try
				{
					int radius = Tools.DpToPxRounded(8);
					// Get blocks until the bitmap is decoded; any failure is ignored, leaving the
					// image view visible but without a bitmap.
					if (Glide.With(ctx).AsBitmap().Load(imageData).
						Transform(new CenterCrop(), new RoundedCorners(radius)).Submit(size, size) is IFuture future && (future.Get() as Bitmap) is {} bitmap)
						item.SetImageViewBitmap(Resource.Id.WidgetImage, bitmap);
				}
				catch { }
			}
			else
				item.SetViewVisibility(Resource.Id.WidgetImage, ViewStates.Gone);
		}
		return item;
	}
}

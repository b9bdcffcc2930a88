/*
 * Sets the global usings and type aliases for the whole project, then declares plain data classes
 * shaped like JSON payloads: Untappd check-in pages, Visual Crossing daily weather and Apple
 * WeatherKit daily forecasts. Each property is named exactly as its JSON key, so a name-matching
 * deserializer can fill it without attributes. Nested classes follow the payload's nesting. Only
 * the check-in class contains any logic.
 */
global using System;
global using System.Buffers;
global using System.Collections.Generic;
global using System.ComponentModel;
global using System.Data.Common;
global using System.Diagnostics;
global using System.Globalization;
global using System.IO;
global using System.IO.Compression;
global using System.Linq;
global using System.Net;
global using System.Net.Http.Json;
global using System.Net.Http.Headers;
global using System.Net.Security;
global using System.Runtime.CompilerServices;
global using System.Reflection;
global using System.Runtime.Serialization;
global using System.Security.Authentication;
global using System.Text;
global using System.Text.Json;
global using System.Text.Json.Serialization;
global using System.Text.RegularExpressions;
global using System.Text.Encodings.Web;
global using System.Xml;
global using System.Xml.Linq;
global using Android;
global using Android.App;
global using Android.Content;
global using Android.Content.PM;
global using Android.Content.Res;
global using Android.Graphics;
global using Android.Graphics.Drawables;
global using Android.Hardware;
global using Android.Widget;
global using Android.Locations;
global using Android.OS;
global using Android.Hardware.Lights;
global using Android.Provider;
global using Android.Runtime;
global using Android.Telephony;
global using Android.Util;
global using Android.Views;
global using Android.Accounts;
global using AndroidX.Activity;
global using AndroidX.AppCompat.App;
global using AndroidX.Biometric;
global using AndroidX.Core.Content;
global using AndroidX.RecyclerView.Widget;
global using AndroidX.ViewPager2.Widget;
global using Google.Android.Material.BottomSheet;
global using static Android.Provider.ContactsContract.CommonDataKinds;
global using AToken = SQLite.AutoIncrementAttribute;
global using CultureInfo = System.Globalization.CultureInfo;
global using Task = System.Threading.Tasks.Task;
global using Uri = Android.Net.Uri;
global using Activity = Android.App.Activity;
global using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
global using AppInfo = Xamarin.Essentials.AppInfo;
global using MainThread = Xamarin.Essentials.MainThread;
global using Resource = Diarium.Resource;
global using AndroidX.CoordinatorLayout.Widget;
global using AndroidX.RecyclerView.Widget;
global using AndroidX.ViewPager.Widget;
global using AndroidX.Media3.Common.Util;
global using AndroidX.Media3.Common;
global using AndroidX.Media3.Effect;
global using AndroidX.Media3.ExoPlayer;
global using AndroidX.Media3.Transformer;
global using AndroidX.Media3.UI;
global using AndroidX.Core.App;
global using AndroidX.Activity;
global using AndroidX.DrawerLayout.Widget;
global using AndroidX.ExifInterface.Media;
global using Android.Provider;
global using AndroidX.CardView.Widget;

namespace Diarium;

internal sealed class UntappdUser
{
	public string? user_name { get; set; }
}

internal sealed class UntappdBeer
{
	public string? beer_label { get; set; }
	public string? beer_name { get; set; }
}

internal sealed class UntappdBrewery
{
	public string? brewery_name { get; set; }
}

/// <summary>
/// One check-in as found inside response.checkins.items. Every reference member is nullable, so
/// callers must check it before reading.
/// </summary>
internal sealed class UntappdCheckin
{
	public int checkin_id { get; set; }
	public string? created_at { get; set; }
	/// <summary>
	/// Recomputed on every read. It throws if created_at is null (the ! only silences the warning)
	/// or cannot be parsed. If the string carries an offset, Parse already returns local time and
	/// ToLocalTime leaves it unchanged. If it has no offset, the Kind is Unspecified and
	/// ToLocalTime treats the value as UTC.
	/// </summary>
	public DateTime created_at_local
	{
		get
		{
			return DateTime.Parse(created_at!, CultureInfo.InvariantCulture).ToLocalTime();
		}
	}
	public double rating_score { get; set; }
	public UntappdUser? user { get; set; }
	public UntappdBeer? beer { get; set; }
	public UntappdBrewery? brewery { get; set; }
	public UntappdMedia? media { get; set; }
}

internal sealed class UntappdMedia
{
	/// <summary>
	/// May be null or empty when a check-in has no photos.
	/// </summary>
	public UntappdMediaItem[]? items { get; set; }
}

internal sealed class UntappdMediaItem
{
	public UntappdPhoto? photo { get; set; }
}

internal sealed class UntappdPhoto
{
	public string? photo_img_md { get; set; }
}

/// <summary>
/// Wraps the check-in array because the payload nests it under an items key rather than giving the
/// array directly.
/// </summary>
internal sealed class UntappdCheckins
{
	public UntappdCheckin[]? items { get; set; }
}

internal sealed class UntappdPagination
{
	/// <summary>
	/// The URL of the following page of check-ins.
	/// </summary>
	public string? next_url { get; set; }
}

internal sealed class UntappdResponse
{
	public UntappdPagination? pagination { get; set; }
	public UntappdCheckins? checkins { get; set; }
}

/// <summary>
/// Root object of the Untappd payload; the path to the check-ins is response.checkins.items.
/// </summary>
internal sealed class UntappdJson
{
	public UntappdResponse? response { get; set; }
}

internal sealed class VisualCrossingDay
{
	public string? icon { get; set; }
	public double tempmax { get; set; }
	public double tempmin { get; set; }
}

internal sealed class VisualCrossingData
{
	/// <summary>
	/// Days in the order the payload lists them; icon is the provider's condition text, kept
	/// unmapped.
	/// </summary>
	public VisualCrossingDay[]? days { get; set; }
}

// Apple Weather https://developer.apple.com/documentation/weatherkitrestapi/daystatisticsforecast
internal sealed class AppleDay
{
	/// <summary>
	/// DateTimeOffset keeps the offset from the payload instead of converting it to local time.
	/// </summary>
	public DateTimeOffset forecastStart { get; set; }
	public string? conditionCode { get; set; }
	public double temperatureMax { get; set; }
	public double temperatureMin { get; set; }
}

internal sealed class AppleForecastDaily
{
	/// <summary>
	/// Days stay in payload order; nothing here sorts them or matches them to a date.
	/// </summary>
	public List<AppleDay>? days { get; set; }
}

internal sealed class AppleWeatherRoot
{
	public AppleForecastDaily? forecastDaily { get; set; }
}

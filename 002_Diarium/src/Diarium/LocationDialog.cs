using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;

namespace Diarium;

/// <summary>
/// The place search of the entry editor: the text typed is searched with the chosen provider near
/// the entry's position (else the middle of the map), and picking a place found puts its position
/// on the entry. An empty text searches nothing.
/// </summary>
internal sealed class LocationDialog : AndroidX.Fragment.App.DialogFragment
{
	/// <summary>
	/// Half the side of the map view a search is made in, in degrees (about a zoom of 10).
	/// </summary>
	const double ViewRadius = 0.25;

	ILocationSearchSession session = LocationSearch.NewSession(0);
	CancellationTokenSource searching;

	public override Dialog OnCreateDialog(Bundle savedInstanceState)
	{
		View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_location, null);
		MaterialAutoCompleteTextView providerBox = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.location_provider);
		MaterialAutoCompleteTextView searchBox = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.location_box);

		providerBox.Adapter = new NoFilterArrayAdapter(providerBox, LocationSearch.Providers);
		providerBox.Text = LocationSearch.Providers[0];
		providerBox.ItemClick += (_, e) =>
		{
			session = LocationSearch.NewSession(e.Position);
			Search(searchBox);
		};

		// The text a picked place puts into the field is not searched again.
		searchBox.TextChanged += (_, _) =>
		{
			if (!searchBox.IsPerformingCompletion)
				Search(searchBox);
		};
		searchBox.ItemClick += async (_, e) =>
		{
			try
			{
				SearchContext place = await session.SuggestionClicked(e.Position);
				(Activity as DetailsActivity)?.Entry.SetLocation(place.lat, place.lon);
				DismissAllowingStateLoss();
			}
			catch (Exception ex)
			{
				ex.LogException(nameof(LocationDialog));
				Tools.ShowToast(ex.Message);
			}
		};

		return new MaterialAlertDialogBuilder(Activity)
			.SetTitle(Resource.String.Location)
			.SetView(view)
			.SetNegativeButton(Resource.String.cancel, (EventHandler<DialogClickEventArgs>)null)
			.Create();
	}

	/// <summary>
	/// Suggests the places found for the text; a newer search drops the answer of an older one.
	/// </summary>
	async void Search(AutoCompleteTextView searchBox)
	{
		searching?.Cancel();
		searching = new CancellationTokenSource();
		CancellationToken token = searching.Token;
		string query = searchBox.Text.Trim();

		List<AutocompleteSuggestion> found = [];
		if (query.Length > 0)
		{
			try
			{
				found = await session.GetSuggestions(Around(query), token);
			}
			catch (Exception ex) when (!token.IsCancellationRequested)
			{
				ex.LogException(nameof(LocationDialog));
				Tools.ShowToast(ex.Message);
			}
			catch (OperationCanceledException)
			{
			}
		}
		if (token.IsCancellationRequested)
			return;

		searchBox.Adapter = new LocationsAdapter(searchBox, found);
		if (found.Count > 0)
			searchBox.ShowDropDown();
		else
			searchBox.DismissDropDown();
	}

	/// <summary>
	/// The search near the entry's position, else near where most entries are.
	/// </summary>
	SearchContext Around(string query)
	{
		DiaryEntry entry = (Activity as DetailsActivity)?.Entry;
		(double lat, double lon) = entry?.HasLocation == true ? (entry.Latitude, entry.Longitude)
			: DatabaseHelper.GetMapCenter() is { } center ? (center.Latitude, center.Longitude) : (0, 0);
		return new SearchContext(lat, lon, query, 10, (lat + ViewRadius, lon - ViewRadius), (lat - ViewRadius, lon + ViewRadius));
	}
}

namespace Diarium;

/// <summary>
/// The place search providers and helpers shared by their sessions.
/// </summary>
static class LocationSearch
{
	const double EarthRadiusMeters = 6371008.8;

	/// <summary>
	/// The providers in the order the place search offers them.
	/// </summary>
	public static readonly string[] Providers = ["Photon", "Esri", "HERE", "Mapbox", "Google"];

	/// <summary>
	/// A new search with the provider at that index of Providers.
	/// </summary>
	public static ILocationSearchSession NewSession(int provider) => provider switch
	{
		1 => new EsriLocationSearch(),
		2 => new HereLocationSearch(),
		3 => new MapboxLocationSearch(),
		4 => new GoogleLocationSearch(),
		_ => new PhotonLocationSearch(),
	};

	/// <summary>
	/// Splits a one-line place text at its first comma: "Cafe Central, Herrengasse 14, Wien" gives
	/// "Cafe Central" with "Herrengasse 14, Wien" as the second line; text without a comma has no
	/// second line.
	/// </summary>
	public static AutocompleteSuggestion ToSuggestion(string text)
	{
		int comma = text.IndexOf(',');
		if (comma < 0)
			return new AutocompleteSuggestion(text.Trim(), null);

		return new AutocompleteSuggestion(text[..comma].Trim(), text[(comma + 1)..].Trim());
	}

	/// <summary>
	/// Great-circle distance in meters between two points given in degrees (haversine formula).
	/// </summary>
	public static double CalculateDistanceBetween(double lat1, double lon1, double lat2, double lon2)
	{
		double ToRad(double degrees) => degrees * Math.PI / 180;

		double dLat = ToRad(lat2 - lat1);
		double dLon = ToRad(lon2 - lon1);
		double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
				   Math.Cos(ToRad(lat1)) * Math.Cos(ToRad(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);

		return 2 * EarthRadiusMeters * Math.Asin(Math.Min(1, Math.Sqrt(a)));
	}
}

// Stand-in for Android.Locations' Geocoder and Address (Mono.Android). Lookups answer from the places the device
// knows (Additions/MediaPlaces.cs); listeners hear the list on a worker thread.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;

namespace Android.Locations
{
    [Register("android/location/Address", DoNotGenerateAcw = true)]
    public partial class Address : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly List<string> lines = new();
        public Address(Java.Util.Locale locale) { Locale = locale; }
        public Java.Util.Locale Locale { get; }
        /// <summary>
        /// A negative index gives null here, where Android throws IllegalArgumentException.
        /// </summary>
        public string GetAddressLine(int index) => index >= 0 && index < lines.Count ? lines[index] : null;
        public void SetAddressLine(int index, string line) { while (lines.Count <= index) lines.Add(null); lines[index] = line; }
        public int MaxAddressLineIndex => lines.Count - 1;
        public string FeatureName { get; set; }
        public string Thoroughfare { get; set; }
        public string SubThoroughfare { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string AdminArea { get; set; }
        public string SubAdminArea { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Both are always true here, where Android's report true only after a latitude or
        /// longitude has been set.
        /// </summary>
        public bool HasLatitude => true;
        public bool HasLongitude => true;
    }

    [Register("android/location/Geocoder", DoNotGenerateAcw = true)]
    public sealed partial class Geocoder : Java.Lang.Object
    {
        /// <summary>
        /// The context is ignored, and so is the locale in the next constructor.
        /// </summary>
        public Geocoder(Context context) { }
        public Geocoder(Context context, Java.Util.Locale locale) { }

        /// <summary>
        /// Always true here; on Android it depends on a geocoding backend being present.
        /// </summary>
        public static bool IsPresent => true;

        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) => Near(latitude, longitude, maxResults);
        public void GetFromLocation(double latitude, double longitude, int maxResults, IGeocodeListener listener) => Answer(Near(latitude, longitude, maxResults), listener);
        public Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults) => Task.FromResult(Near(latitude, longitude, maxResults));
        public IList<Address> GetFromLocationName(string locationName, int maxResults) => Named(locationName, maxResults);
        public void GetFromLocationName(string locationName, int maxResults, IGeocodeListener listener) => Answer(Named(locationName, maxResults), listener);
        public Task<IList<Address>> GetFromLocationNameAsync(string locationName, int maxResults) => Task.FromResult(Named(locationName, maxResults));

        static void Check(int maxResults) { if (maxResults < 1) throw new Java.Lang.IllegalArgumentException("maxResults < 1"); }

        [Register("android/location/Geocoder$GeocodeListener", "", "Android.Locations.Geocoder/IGeocodeListenerInvoker")]
        public partial interface IGeocodeListener : IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnGeocode(IList<Address> addresses);
            void OnError(string errorMessage) { }
        }
    }
}

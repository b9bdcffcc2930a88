/*
 * Takes address results from an Android geocoder lookup and hands text for the first address to
 * the stored callback, which runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Locations;

namespace Diarium
{
    internal sealed class GeocodeListener : Java.Lang.Object, Android.Locations.Geocoder.IGeocodeListener
    {
        private Action<string> cbd;

        public GeocodeListener(Action<string> resultCallback)
        {
            cbd = resultCallback;
        }

        public void OnGeocode(IList<Android.Locations.Address> addresses)
        {
            Android.Locations.Address? addr = addresses.FirstOrDefault();

            // If the list is empty, the method returns here and the callback is never called.
            if (addr == null)
                return;

            MeltaRo.Tools.RunOnUiThread(() => cbd(Helper.GetAddressText(addr)));
        }
    }
}

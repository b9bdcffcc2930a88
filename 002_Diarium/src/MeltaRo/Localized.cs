/*
 * Looks up localized strings from the application context's resources, either by resource id or by
 * resource name.
 */
using Android.App;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Android.Graphics;

namespace MeltaRo
{
    public static class Localized
    {
        public static string L(int stringId)
        {
            return Application.Context.GetString(stringId);
        }

        public static string L(string stringId)
        {
            // Resolves the name among "string" resources of the app package, then reuses the id
            // overload.
            return L(Application.Context.Resources.GetIdentifier(stringId, "string", Application.Context.PackageName));
        }
    }
}

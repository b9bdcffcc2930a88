// Part of the android-maps-utils binding: the namespace Com.Google.Maps.Android.Clustering.View, which the app
// imports (MapEntryWrapper.cs) and names nothing from; this binding keeps its renderer types in
// Android.Gms.Maps.Utils.Clustering.View. One internal type makes the namespace exist without adding names.
namespace Com.Google.Maps.Android.Clustering.View {

	sealed class ViewNamespace {
	}
}

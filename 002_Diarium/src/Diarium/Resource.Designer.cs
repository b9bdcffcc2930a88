#pragma warning disable 1591

namespace Diarium {

	/// <summary>
	/// Resource class for referencing resources from .NET and Java.
	/// </summary>
	public class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant {
	}
}
#pragma warning restore 1591

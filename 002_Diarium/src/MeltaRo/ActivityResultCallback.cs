/*
 * Adapters that wrap C# delegates as AndroidX activity-result callbacks. Each one turns the Java
 * result object into a typed value and then calls its delegate. The values are a raw
 * ActivityResult, a content Uri handled asynchronously with errors shown as a toast, a single
 * permission flag, or a map of permission names to flags.
 */
using AndroidX.Activity.Result;

namespace MeltaRo;

internal sealed class ActivityResultCallback(Action<ActivityResult> callback) : Java.Lang.Object, IActivityResultCallback
{
	private readonly Action<ActivityResult> callback = callback;

	public void OnActivityResult(Java.Lang.Object? p0) => callback(p0 is ActivityResult ar ? ar : (ActivityResult)p0!);
}

internal sealed class ContentResultCallback(Func<Uri, Task> callback, int headingId = -1) : Java.Lang.Object, IActivityResultCallback
{
	private readonly Func<Uri, Task> callback = callback;
	private readonly int headingId = headingId;

	public async void OnActivityResult(Java.Lang.Object? p0)
	{
		// A null or non-Uri result, or a Uri that cannot be read, ends here without calling the
		// delegate.
		if(p0 is not Uri uri || !IOUtil.CanReadUri(uri))
			return;

		try
		{
			await callback(uri);
		}
		catch(Exception e)
		{
			// A headingId of -1 shows the toast without a localized heading.
			Tools.ShowToast(e.Message, headingId == -1 ? null : Localized.L(headingId), true);
		}
	}
}

internal sealed class RequestPermissionCallback(Action<bool> callback) : Java.Lang.Object, IActivityResultCallback
{
	private readonly Action<bool> callback = callback;

	public void OnActivityResult(Java.Lang.Object? p0) => callback((bool)p0!);
}

internal sealed class RequestMultiplePermissionCallback(Action<Dictionary<string, bool>> callback) : Java.Lang.Object, IActivityResultCallback
{
	private readonly Action<Dictionary<string, bool>> callback = callback;

	public void OnActivityResult(Java.Lang.Object? p0)
	{
		var dict = new Dictionary<string, bool>();

		// The map can arrive as a Java map or as a bound JavaDictionary, and any other type leaves
		// the dictionary empty. Each value is read as a Java Boolean, or else unboxed as bool.
		if(p0 is Java.Util.IMap map__)
		{
			foreach(string? key in map__.KeySet()!)
			{
				var value = map__.Get(key!)!;
				dict[key!] = (value as Java.Lang.Boolean)?.BooleanValue() ?? (bool)value;
			}
		}
		else if(p0 is Android.Runtime.JavaDictionary dict__)
		{
			foreach(string? key in dict__.Keys!)
			{
				var value = dict__[key!]!;
				dict[key!] = (value as Java.Lang.Boolean)?.BooleanValue() ?? (bool)value;
			}
		}


		callback(dict);
	}
}

namespace Diarium;

/// <summary>
/// What the periodic background check does while the app is closed (Settings.AutoSync, list
/// pref_autoSync).
/// </summary>
enum AutoSync
{
	/// <summary>Only a notice is posted when the cloud and this device differ.</summary>
	Off = 0,
	/// <summary>The difference is synced right away in the background.</summary>
	Quick = 1,
}

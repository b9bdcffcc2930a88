namespace Diarium;

/// <summary>
/// The cloud the journal is synced with, stored as its number (Settings.SyncMode). The settings
/// list pref_sync_mode holds the values -1 to 4 in this order, so the list index is the value + 1.
/// </summary>
enum SyncMode
{
	Disabled = -1,
	/// <summary>
	/// The default of a fresh install: no cloud chosen yet, which is the same as Disabled (the
	/// settings list shows it at index 0).
	/// </summary>
	Unset = Disabled,
	OneDrive = 0,
	Google_Drive = 1,
	Dropbox = 2,
	WebDAV = 3,
	iCloud = 4,
}

// Stand-in for libraries whose namespaces the app imports and names nothing from, and which NuGet does not
// serve: Dropbox.Api (and .Files) and Google.Apis.Drive.v3 in WebDavCredentials.cs, ZenvafenAndroid in
// DatabaseSettingsFragment.cs. Each namespace gets one internal type, so it exists and adds no names.
namespace Dropbox.Api { sealed class DropboxApiNamespace { } }
namespace Dropbox.Api.Files { sealed class DropboxFilesNamespace { } }
namespace Google.Apis.Drive.v3 { sealed class DriveNamespace { } }
namespace ZenvafenAndroid { sealed class ZenvafenAndroidNamespace { } }

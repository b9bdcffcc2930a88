/*
 * Holds four settable GFile references together in one object, with no logic of its own.
 */
namespace Diarium;

internal sealed class GoogleDriveFiles
{
    public GFile RemoteFile { get; set; }
    public GFile MediaIndexFile { get; set; }
    public GFile MediaFolder { get; set; }
    public GFile DiariumFolder { get; set; }


}

/*
 * Carries three flags telling whether audio, video or a file is present.
 */
namespace Diarium
{
	public class MediaInfo
	{
		public bool HasAudio
		{
			get;
			set;
		}
		public bool HasVideo
		{
			get;
			set;
		}
		public bool HasFile
		{
			get;
			set;
		}
	}
}

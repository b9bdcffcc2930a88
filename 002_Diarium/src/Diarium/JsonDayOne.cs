/*
 * Data classes for photo, audio and video entries, each carrying an identifier and an md5 value
 * under lowercase property names that match the parsed content. Only the video class also carries
 * a type.
 */
using System.Diagnostics.CodeAnalysis;
namespace Diarium
{
#nullable disable
	/// <summary>
	/// Nullable annotations are disabled here, so these string properties stay null unless the
	/// content supplies them.
	/// </summary>
	internal sealed class DayOnePhoto
	{
		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
		public string identifier { get; set; }

		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
		public string md5 { get; set; }
	}

	internal sealed class DayOneAudio
	{
		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
		public string identifier { get; set; }

		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
		public string md5 { get; set; }
	}

	internal sealed class DayOneVideo
	{
		public string type { get; set; }

		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
		public string identifier { get; set; }

		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
		public string md5 { get; set; }
	}
}

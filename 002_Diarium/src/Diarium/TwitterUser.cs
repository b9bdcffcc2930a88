using SQLite;

namespace Diarium
{
	#region JSON Models

	/* A JSON object representing a user's Twitter account. */
	[Preserve(AllMembers = true)]
	public class TwitterUser
	{
		/// <summary>
		/// Numeric account id, held as a long.
		/// </summary>
		public long id { get; set; }
	}
	#endregion
}

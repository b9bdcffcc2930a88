using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using SQLite;

namespace Diarium
{
	#region JSON Models

	/* JSON models for MS Graph API
	 * ======================================
	 * Microsoft Graph is a RESTful web API that enables you to access Microsoft Cloud service resources.
	 * After you register your app and get authentication tokens for a user or service, you can make requests to the Microsoft Graph API.
	 * https://developer.microsoft.com/en-us/graph/docs/concepts/overview
 	 */
	[Preserve(AllMembers = true)]
	public class ToDo
	{
		/// <summary>
		/// Lower-case names match the JSON fields of the Graph responses.
		/// </summary>
		public string id { get; set; }
		public string subject { get; set; }
	}

	[Preserve(AllMembers = true)]
	public class GraphResponse<T>
	{
		/// <summary>
		/// Graph wraps collections in a "value" array.
		/// </summary>
		public List<T> value { get; set; }
	}


	[Preserve(AllMembers = true)]
	public class TaskList
	{
		public string id { get; set; }
	}

	#endregion
}

/*
 * Wraps a cloud error body, deserialized to T, in an exception whose Message is the error's own
 * message.
 */
using System; using System.Threading; using System.Threading.Tasks; using System.Collections.Generic; using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace Diarium;

sealed class SyncException<T> : Exception where T : ICloudSyncError
{
	public T Error { get; set; }

	/// <summary>
	/// Never returns normally. It throws a SyncException with the parsed error, which is no
	/// JsonException and so passes the catch. A body that isn't valid JSON for T throws a plain
	/// Exception with status code and raw body instead.
	/// </summary>
	public static async Task<SyncException<T>> FromResponse(HttpResponseMessage response, JsonTypeInfo<T> typeInfo, CancellationToken cancelToken)
	{
		string content = await response.Content.ReadAsStringAsync(cancelToken).ConfigureAwait(false);

		try
		{
			T s = JsonSerializer.Deserialize<T>(content, typeInfo);

			throw new SyncException<T>() { Error = s };
		}
		catch (JsonException)
		{
			throw new Exception(response.StatusCode + ": " + content);
		}
	}

	public static SyncException<T> FromError(T error)
	{
		throw new SyncException<T>() { Error = error };
	}

	public override string Message => Error.Message;
}

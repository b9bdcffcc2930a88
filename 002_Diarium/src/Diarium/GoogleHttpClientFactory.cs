using System.Net.Http;
using Google.Apis.Http;

namespace Diarium;

/// <summary>
/// Makes the Google client library's HTTP clients send through the device's network handler, as
/// the app's own HttpClient does.
/// </summary>
sealed class GoogleHttpClientFactory : HttpClientFactory
{
	protected override HttpMessageHandler CreateHandler(CreateHttpClientArgs args)
	{
		return new Xamarin.Android.Net.AndroidMessageHandler();
	}
}

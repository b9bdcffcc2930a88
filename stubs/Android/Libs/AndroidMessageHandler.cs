// Stand-in for Xamarin.Android.Net.AndroidMessageHandler (Mono.Android): the device's network. Requests go
// out through .NET's SocketsHttpHandler. When the environment variable DIARIUM_REDIRECT holds a base
// address (e.g. http://127.0.0.1:5080), a request for https://HOST/PATH?Q (or http://) goes to
// BASE/HOST/PATH?Q instead, and so do the redirects it is answered with; loopback addresses are left as
// they are. Nothing else about the app's URLs changes.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Android.Net
{
    public partial class AndroidMessageHandler : HttpMessageHandler
    {
        /// <summary>The environment variable that holds the base address requests are redirected to.</summary>
        public const string RedirectVariable = "DIARIUM_REDIRECT";
        const int MaxRedirects = 10;

        readonly HttpMessageInvoker inner = new(new SocketsHttpHandler
        {
            AllowAutoRedirect = false,
            AutomaticDecompression = DecompressionMethods.All,
            UseCookies = false,
        }, disposeHandler: true);

        public AndroidMessageHandler() { }

        /// <summary>Where a request for this address goes on this device.</summary>
        internal static System.Uri Redirected(System.Uri uri)
        {
            var target = Environment.GetEnvironmentVariable(RedirectVariable);
            if (string.IsNullOrWhiteSpace(target) || !uri.IsAbsoluteUri || uri.IsLoopback || uri.Scheme is not ("http" or "https")) return uri;
            var host = uri.IsDefaultPort ? uri.Host : uri.Host + ":" + uri.Port;
            return new System.Uri(target.TrimEnd('/') + "/" + host + uri.PathAndQuery);
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var asked = request.RequestUri;
            request.RequestUri = Redirected(asked);
            var response = await inner.SendAsync(request, cancellationToken).ConfigureAwait(false);
            for (int hops = 0; hops < MaxRedirects && IsRedirect(response.StatusCode) && response.Headers.Location is { } location; hops++)
            {
                // The new address is taken relative to the address the app asked for, then redirected;
                // credentials only go along to the same host.
                var next = location.IsAbsoluteUri ? location : new System.Uri(asked, location);
                bool keepMethod = response.StatusCode is HttpStatusCode.TemporaryRedirect or HttpStatusCode.PermanentRedirect;
                var follow = new HttpRequestMessage(keepMethod ? request.Method : request.Method == HttpMethod.Head ? HttpMethod.Head : HttpMethod.Get, Redirected(next));
                if (keepMethod) follow.Content = request.Content;
                foreach (var h in request.Headers)
                    if (h.Key != "Authorization" || next.Host == asked.Host) follow.Headers.TryAddWithoutValidation(h.Key, h.Value);
                response.Dispose();
                (request, asked) = (follow, next);
                response = await inner.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            return response;
        }

        static bool IsRedirect(HttpStatusCode code) => code is HttpStatusCode.MovedPermanently or HttpStatusCode.Found or HttpStatusCode.SeeOther
            or HttpStatusCode.TemporaryRedirect or HttpStatusCode.PermanentRedirect;

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}

// Stand-in for Xamarin.Auth (OAuth2Authenticator and what it reports). There is no login UI: GetUI gives
// an intent that shows the authorize address in "another app" (the device prints it). The answer comes back
// as on a device: through the app's interceptor activities, which call OnSucceeded / OnError, or, for
// flows without one, through the stand-in-only OAuth2Authenticator.StandInRedirect(url), which plays the
// browser landing on the redirect address (a code is then exchanged at the token address for real,
// through the device's network).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidUri = Android.Net.Uri;

namespace Xamarin.Auth
{
    public delegate Task<string> GetUsernameAsyncFunc(IDictionary<string, string> accountProperties);

    public partial class Account
    {
        public Account() : this("", null) { }
        public Account(string username) : this(username, null) { }
        public Account(string username, IDictionary<string, string> properties)
        {
            Username = username;
            Properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
        }
        public virtual string Username { get; set; }
        public virtual Dictionary<string, string> Properties { get; }
    }

    public partial class AuthException : Exception
    {
        public AuthException(string message) : base(message) { }
        public AuthException(string message, Exception innerException) : base(message, innerException) { }
    }

    public partial class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account) { Account = account; }
        public Account Account { get; }
        public bool IsAuthenticated => Account != null;
    }

    public partial class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message) { Message = message; }
        public AuthenticatorErrorEventArgs(Exception exception) { Message = exception?.Message; Exception = exception; }
        public string Message { get; }
        public Exception Exception { get; }
    }

    public static partial class CustomTabsConfiguration
    {
        /// <summary>The message shown when the browser tab closes (nothing is shown here).</summary>
        public static string CustomTabsClosingMessage { get; set; } = "Closing the browser...";
    }

    public static partial class WebEx
    {
        /// <summary>Reads "a=1&amp;b=2" (a leading ? or # is skipped) into a dictionary, undoing the form encoding.</summary>
        public static IDictionary<string, string> FormDecode(this string encodedString)
        {
            var result = new Dictionary<string, string>();
            foreach (var pair in (encodedString ?? "").TrimStart('?', '#').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=', 2);
                result[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
            }
            return result;
        }

        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }

    public abstract partial class Authenticator
    {
        public string Title { get; set; }
        /// <summary>
        /// AllowCancel and ShowErrors are kept, but nothing here reads them, since there is no
        /// login UI. Xamarin.Auth uses them to offer a cancel action and to show errors to the
        /// user.
        /// </summary>
        public bool AllowCancel { get; set; } = true;
        public bool ShowErrors { get; set; } = true;
        public bool HasCompleted { get; private set; }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        /// <summary>The intent that opens the login: the authorize address, in another app (the browser).</summary>
        public virtual Intent GetUI(Context context) => GetPlatformUI(context);
        protected abstract Intent GetPlatformUI(Context context);

        public void OnSucceeded(Account account)
        {
            if (HasCompleted) return;
            HasCompleted = true;
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));
        }

        public void OnSucceeded(string username, IDictionary<string, string> accountProperties) => OnSucceeded(new Account(username, accountProperties));

        public void OnCancelled()
        {
            if (HasCompleted) return;
            HasCompleted = true;
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null));
        }

        public void OnError(string message) => Error?.Invoke(this, new AuthenticatorErrorEventArgs(message));
        public void OnError(Exception ex) => Error?.Invoke(this, new AuthenticatorErrorEventArgs(ex));
    }

    public abstract partial class WebAuthenticator : Authenticator
    {
        /// <summary>
        /// The flag is only stored here, and no cookies are cleared. Xamarin.Auth clears the login
        /// web view's cookies first when it is set.
        /// </summary>
        public bool ClearCookiesBeforeLogin { get; set; }
        public abstract Task<Uri> GetInitialUrlAsync();
    }

    public partial class WebRedirectAuthenticator : WebAuthenticator
    {
        static readonly List<WebRedirectAuthenticator> open = new();
        readonly Uri initialUrl;

        public WebRedirectAuthenticator(Uri initialUrl, Uri redirectUrl) { this.initialUrl = initialUrl; RedirectUrl = redirectUrl; }

        public Uri RedirectUrl { get; }

        public override Task<Uri> GetInitialUrlAsync() => Task.FromResult(initialUrl);

        protected override Intent GetPlatformUI(Context context)
        {
            lock (open) { open.Remove(this); open.Add(this); }
            var url = GetInitialUrlAsync().GetAwaiter().GetResult();
            // Here the intent is a plain view action on the authorize address, whatever
            // IsUsingNativeUI says. Xamarin.Auth's intent starts its own authenticator activity,
            // which shows the login in an embedded web view or a browser tab.
            return new Intent(Intent.ActionView, AndroidUri.Parse(url.AbsoluteUri));
        }

        /// <summary>The browser is about to load an address: when it is the redirect address, its parameters end the login.</summary>
        public virtual void OnPageLoading(Uri url)
        {
            if (!IsRedirect(url)) return;
            lock (open) open.Remove(this);
            OnRedirectPageLoaded(url, url.Query.FormDecode(), url.Fragment.FormDecode());
        }

        protected virtual void OnRedirectPageLoaded(Uri url, IDictionary<string, string> query, IDictionary<string, string> fragment)
        {
            var all = new Dictionary<string, string>(query);
            foreach (var p in fragment) all[p.Key] = p.Value;
            OnSucceeded("", all);
        }

        bool IsRedirect(Uri url) => RedirectUrl != null && url.GetLeftPart(UriPartial.Path).TrimEnd('/').Equals(RedirectUrl.GetLeftPart(UriPartial.Path).TrimEnd('/'), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Stand-in only, for tests: the browser lands on this address. The open login whose redirect address it
        /// is takes it (as OnPageLoading); false when none does.
        /// </summary>
        public static bool StandInRedirect(string url)
        {
            var uri = new Uri(url);
            WebRedirectAuthenticator target;
            lock (open) target = open.LastOrDefault(a => a.IsRedirect(uri));
            target?.OnPageLoading(uri);
            return target != null;
        }
    }

    public partial class OAuth2Authenticator : WebRedirectAuthenticator
    {
        readonly GetUsernameAsyncFunc getUsernameAsync;
        readonly string state = Guid.NewGuid().ToString("N");

        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl, GetUsernameAsyncFunc getUsernameAsync = null, bool isUsingNativeUI = false)
            : this(clientId, null, scope, authorizeUrl, redirectUrl, null, getUsernameAsync, isUsingNativeUI) { }

        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl, GetUsernameAsyncFunc getUsernameAsync = null, bool isUsingNativeUI = false)
            : base(authorizeUrl, redirectUrl)
        {
            ClientId = clientId; ClientSecret = clientSecret; Scope = scope;
            AuthorizeUrl = authorizeUrl; AccessTokenUrl = accessTokenUrl;
            this.getUsernameAsync = getUsernameAsync;
            IsUsingNativeUI = isUsingNativeUI;
        }

        public string ClientId { get; }
        public string ClientSecret { get; }
        public string Scope { get; }
        public Uri AuthorizeUrl { get; }
        public Uri AccessTokenUrl { get; }
        public bool IsUsingNativeUI { get; }
        bool IsImplicit => AccessTokenUrl == null;

        /// <summary>The authorize address with the client, redirect, response type (code, or token without a token address), scope and state.</summary>
        public override Task<Uri> GetInitialUrlAsync()
        {
            string Q(string s) => Uri.EscapeDataString(s ?? "");
            var url = AuthorizeUrl.AbsoluteUri + (AuthorizeUrl.Query.Length > 0 ? "&" : "?")
                + "client_id=" + Q(ClientId) + "&redirect_uri=" + Q(RedirectUrl?.OriginalString) + "&response_type=" + (IsImplicit ? "token" : "code")
                + "&scope=" + Q(Scope) + "&state=" + state;
            return Task.FromResult(new Uri(url));
        }

        protected override void OnRedirectPageLoaded(Uri url, IDictionary<string, string> query, IDictionary<string, string> fragment)
        {
            var all = new Dictionary<string, string>(query);
            foreach (var p in fragment) all[p.Key] = p.Value;
            // The state value that comes back is not compared here with the one sent in
            // GetInitialUrlAsync. Xamarin.Auth reports an error when the two differ.
            if (all.TryGetValue("error", out var error))
            {
                OnError(all.TryGetValue("error_description", out var d) ? d : error);
                return;
            }
            if (IsImplicit && all.ContainsKey("access_token")) { _ = Finish(all); return; }
            if (!IsImplicit && all.TryGetValue("code", out var code))
            {
                _ = RequestAccessTokenAsync(code).ContinueWith(t =>
                {
                    if (t.IsFaulted) OnError(t.Exception.GetBaseException());
                    else _ = Finish(t.Result);
                });
                return;
            }
            OnError("Expected " + (IsImplicit ? "access_token" : "code") + " in the redirect, none came");
        }

        async Task Finish(IDictionary<string, string> properties)
        {
            var username = getUsernameAsync == null ? "" : await getUsernameAsync(properties).ConfigureAwait(false);
            OnSucceeded(username, properties);
        }

        /// <summary>Exchanges the code at the token address (form POST) and gives the token answer's fields.</summary>
        public virtual async Task<IDictionary<string, string>> RequestAccessTokenAsync(string code)
        {
            var form = new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code", ["code"] = code, ["redirect_uri"] = RedirectUrl?.OriginalString, ["client_id"] = ClientId,
            };
            if (!string.IsNullOrEmpty(ClientSecret)) form["client_secret"] = ClientSecret;
            using var client = new HttpClient(new global::Xamarin.Android.Net.AndroidMessageHandler());
            using var response = await client.PostAsync(AccessTokenUrl, new FormUrlEncodedContent(form)).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            IDictionary<string, string> data;
            if (text.TrimStart().StartsWith("{"))
                data = JsonDocument.Parse(text).RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
            else
                data = text.FormDecode();
            if (data.TryGetValue("error", out var error)) throw new AuthException(data.TryGetValue("error_description", out var d) ? d : error);
            if (!data.ContainsKey("access_token")) throw new AuthException("Expected access_token in access token response, but did not receive one.");
            return data;
        }
    }
}

// Stand-in only: the web services the app calls (feeds, weather, day data), one small ASP.NET Core program.
// A request for https://HOST/PATH reaches it as /HOST/PATH (the device's network redirects it there, see
// DIARIUM_REDIRECT in stubs/Android/Libs/AndroidMessageHandler.cs); each file maps the paths of one service.
// The services answer from the account data the Store holds: the JSON file given with --data at start (one
// object per service, each with lists of items; see Store.cs), and what a test adds. Sign-in is plain: any
// code or refresh token gets a new token. Usage: Services --urls http://127.0.0.1:5080 [--data FILE]
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace Services;

public static class ServicesApp
{
    public static void Main(string[] args) => Build(args, Store.Load(Arg(args, "--data"))).Run();

    /// <summary>The services on a free port of 127.0.0.1, answering from the store; for tests.</summary>
    public static (WebApplication App, string BaseAddress) Start(Store store)
    {
        var app = Build(["--urls", "http://127.0.0.1:0"], store);
        // Started off the caller's synchronization context (a test's main thread has the device's).
        Task.Run(() => app.StartAsync()).GetAwaiter().GetResult();
        return (app, app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First());
    }

    static WebApplication Build(string[] args, Store store)
    {
        var builder = WebApplication.CreateSlimBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        Facebook.Map(app, store);
        Lastfm.Map(app, store);
        Untappd.Map(app, store);
        Strava.Map(app, store);
        Fitbit.Map(app, store);
        GitHub.Map(app, store);
        Trakt.Map(app, store);
        MicrosoftGraph.Map(app, store);
        Google.Map(app, store);
        DaysOfTheYear.Map(app, store);
        Weather.Map(app, store);
        Places.Map(app, store);
        Licences.Map(app, store);
        Mixpanel.Map(app, store);
        GoogleDrive.Map(app, store);
        Dropbox.Map(app, store);
        OneDrive.Map(app, store);
        ICloud.Map(app, store);
        return app;
    }

    static string Arg(string[] args, string name) => args.SkipWhile(x => x != name).Skip(1).FirstOrDefault();
}

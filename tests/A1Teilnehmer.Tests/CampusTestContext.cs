using A1Teilnehmer.Host;
using A1Teilnehmer.Host.Components;
using A1TeilnehmerLibrary.Classes;
using Blazored.LocalStorage;
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System.Text.Json.Nodes;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>
/// A campus as the learner sees it: the API stand-in started in-process on a free loopback port
/// with the test's own data, the host's own service registration pointed at it, and the host's
/// <see cref="Routes"/> rendered by bunit at a given address.
/// </summary>
public class CampusTestContext : BunitContext, IAsyncLifetime
{
    private WebApplication? api;

    /// <summary>The data file under Data/ the stand-in starts with; the platform the host runs.</summary>
    protected CampusTestContext(string dataFile = "campus.json", string plattform = "IST")
    {
        DataFile = dataFile;
        Plattform = plattform;
        // Sign-in and the layout's loading take several calls to the stand-in; on a busy machine
        // that is more than bunit's default second.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
    }

    protected string DataFile { get; }
    protected string Plattform { get; set; }
    protected string ApiUrl { get; private set; } = "";
    protected MemoryLocalStorage Storage { get; } = new();

    public async Task InitializeAsync()
    {
        api = A1WebApi.Api.Create(["--Urls", "http://127.0.0.1:0", "--Data", Path.Combine(AppContext.BaseDirectory, "Data", DataFile)]);
        await api.StartAsync();
        ApiUrl = api.Urls.First() + "/";

        JSInterop.Mode = JSRuntimeMode.Loose;
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["A1WebApi:BaseUrl"] = ApiUrl,
            ["AppSettings:Plattform"] = Plattform,
            ["AppSettings:UseAnmeldecenter"] = "true",
            ["AppSettings:UseUebungsKataloge"] = "true",
        }).Build();
        Services.AddSingleton<IConfiguration>(configuration);
        // bunit stands in for authorization unless told otherwise; the campus brings its own.
        Services.RemoveAll<IAuthorizationService>();
        Services.RemoveAll<IAuthorizationPolicyProvider>();
        Services.RemoveAll<AuthenticationStateProvider>();
        Services.AddCampus(configuration);
        Services.AddSingleton<ILocalStorageService>(Storage);
    }

    public new async Task DisposeAsync()
    {
        await base.DisposeAsync();
        if (api is not null) await api.DisposeAsync();
    }

    /// <summary>Signs in at the stand-in and stores the token where the campus looks for it.</summary>
    protected async Task SignIn(string username, string password = "Campus-2026")
    {
        await Services.GetRequiredService<IAuthService>().Login(new() { Username = username, Password = password });
    }

    /// <summary>Renders the campus at <paramref name="address"/>, as the browser would open it.</summary>
    protected IRenderedComponent<Routes> Open(string address)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(address);
        return Render<Routes>();
    }

    /// <summary>The items of a list of the stand-in's data as they are now, e.g. to see that a job changed them.</summary>
    protected List<JsonObject> ApiData(string list) =>
        api!.Services.GetRequiredService<A1WebApi.Store>().Read(data => data.Items(list).Select(i => (JsonObject)i.DeepClone()).ToList());
}

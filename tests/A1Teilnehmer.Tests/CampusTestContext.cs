using A1Teilnehmer.Host;
using A1Teilnehmer.Host.Components;
using A1TeilnehmerLibrary.Classes;
using Blazored.LocalStorage;
using Bunit;
using Bunit.Rendering;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System.Globalization;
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

    /// <summary>How long a step waits: the campus and its stand-in talk over real HTTP on a busy machine.</summary>
    protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

    // As the host: German dates, times and numbers.
    static CampusTestContext()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");
        DefaultWaitTimeout = Wait;
    }

    /// <summary>The data file under Data/ the stand-in starts with; the platform the host runs.</summary>
    protected CampusTestContext(string dataFile = "campus.json", string plattform = "IST")
    {
        DataFile = dataFile;
        Plattform = plattform;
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
            ["AppSettings:OnlineEditorPath"] = ApiUrl + "editor",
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

    /// <summary>Adds an item to a list of the stand-in's data, as an outside service would.</summary>
    protected void ApiAdd(string list, object item) =>
        api!.Services.GetRequiredService<A1WebApi.Store>().Write(data => { data.List(list).Add(A1WebApi.Data.ToNode(item)); return true; });

    /// <summary>
    /// Finds an element and acts on it in one step on the renderer's thread, so no render comes
    /// between; while the element is not there yet, or a render replaced its handler before the event
    /// reached it, the step is tried again.
    /// </summary>
    protected void Act(Action action)
    {
        for (var until = DateTime.Now + Wait; ; Thread.Sleep(50))
        {
            try { Renderer.Dispatcher.InvokeAsync(action).GetAwaiter().GetResult(); return; }
            catch (Exception e) when (e is UnknownEventHandlerIdException or ElementNotFoundException or InvalidOperationException or ArgumentException
                && DateTime.Now < until) { }
        }
    }

    /// <summary>Polls an assertion on what renders nothing bunit could wait for (the stand-in's data, navigation, storage) until it holds.</summary>
    protected static async Task Eventually(Action assertion)
    {
        for (var until = DateTime.Now + Wait; ; await Task.Delay(100))
        {
            try { assertion(); return; }
            catch when (DateTime.Now < until) { }
        }
    }
}

using A1Teilnehmer.Host;
using A1Teilnehmer.Host.Components;
using System.Globalization;

// The campus speaks German: dates, times and numbers as in Germany.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");

var builder = WebApplication.CreateBuilder(args);
// Serves the libraries' files (_content/...) when started from the build output with dotnet run.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddCampus(builder.Configuration);

var app = builder.Build();
app.UseStaticFiles();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(A1TeilnehmerLibrary.DependencyInjection).Assembly);
app.Run();

using A1Teilnehmer.Host;
using A1Teilnehmer.Host.Components;

var builder = WebApplication.CreateBuilder(args);
// Serves the libraries' files (_content/...) when started from the build output with dotnet run.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddCampus(builder.Configuration);

var app = builder.Build();
app.UseStaticFiles();
// An address no page has gets the library's not-found page.
app.UseStatusCodePagesWithReExecute("/notFound", createScopeForStatusCodePages: true);
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(A1TeilnehmerLibrary.DependencyInjection).Assembly);
app.Run();

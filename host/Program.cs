using A1Teilnehmer.Host;
using A1Teilnehmer.Host.Components;
using Microsoft.AspNetCore.Rewrite;
using System.Globalization;

// The campus speaks German: dates, times and numbers as in Germany.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");

var builder = WebApplication.CreateBuilder(args);
// Serves the libraries' files (_content/...) when started from the build output with dotnet run.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddCampus(builder.Configuration);

var app = builder.Build();
var apiUrl = app.Configuration["A1WebApi:BaseUrl"] ?? "http://localhost:5081/";
// Fellow learners' pictures ({BaseUrl}/userimages/{Bild}, so after a double slash) are the web API's, under their path.
app.UseRewriter(new RewriteOptions().AddRedirect("^/?userimages/(.*)", apiUrl + "$1"));
app.UseStaticFiles();
// An address no page has gets the library's not-found page.
app.UseStatusCodePagesWithReExecute("/notFound", createScopeForStatusCodePages: true);
app.UseAntiforgery();
app.MapStaticAssets();
// The campus opens the files the web API hands out (material/...) beside its own pages.
app.MapGet("material/{**pfad}", (string pfad) => Results.Redirect(apiUrl + "material/" + pfad));
// The online editor's pages (editor/...) are fetched from its stand-in and served as the campus's
// own, so that the editor in its frame may press the campus's helperBtn.
app.Map("editor/{**pfad}", async (HttpContext context, IHttpClientFactory clients) =>
{
    var antwort = await clients.CreateClient().SendAsync(new HttpRequestMessage(new HttpMethod(context.Request.Method),
        apiUrl + context.Request.Path.Value![1..] + context.Request.QueryString));
    return Results.Content(await antwort.Content.ReadAsStringAsync(), antwort.Content.Headers.ContentType?.ToString(), statusCode: (int)antwort.StatusCode);
});
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(A1TeilnehmerLibrary.DependencyInjection).Assembly);
app.Run();

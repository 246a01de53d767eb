// Stand-in for the institute's web API server(s): one route per client method, answered from the
// data in memory.
using System.Net;
using System.Reflection;
using System.Text.Json.Nodes;

namespace A1WebApi;

public static class Api
{
    /// <summary>
    /// Builds the stand-in. Settings: <c>Urls</c> (default http://localhost:5081) and <c>Data</c>
    /// (default data.json beside the program), so a run or a test can be given other data.
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseUrls(builder.Configuration["Urls"] ?? "http://localhost:5081");
        var store = Store.Load(builder.Configuration["Data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
        builder.Services.AddSingleton(store);
        // The campus's uploads are posted by the browser, from the host's own address.
        builder.Services.AddCors(cors => cors.AddDefaultPolicy(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));

        var app = builder.Build();
        app.UseCors();
        app.MapGet("outbox", () => store.Read(data => data.List("Outbox").DeepClone()));
        app.MapPost("api/upload/save", (HttpRequest request) => Uploads.Save(request.HttpContext, store));
        app.MapGet("api/upload/{id:int}", (int id, string? token) => Uploads.Download(id, token, store));
        AktenDateien.Map(app, store);
        Editor.Map(app, store);
        app.MapPost("api/upload/profilbild/save", (HttpRequest request) => Uploads.SaveProfilbild(request.HttpContext, store));
        app.MapGet("profilbild/{id:int}", (int id) => Uploads.GetProfilbild(store, id));
        app.MapGet("dateien/{list}/{id:int}/{name}", (string list, int id, string name) => Dateien.Get(store, list, id, name));
        app.MapPost("{area}/{method}", async (string area, string method, HttpContext context) => await Dispatch(area, method, context, store));
        return app;
    }

    /// <summary>Finds <c>{Area}Api.{method}</c>, checks the bearer token unless the method is [Anonymous], and runs it.</summary>
    private static async Task<IResult> Dispatch(string area, string method, HttpContext context, Store store)
    {
        var handler = typeof(Api).Assembly.GetType($"A1WebApi.Areas.{char.ToUpperInvariant(area[0])}{area[1..]}Api", false, true)
            ?.GetMethod(method, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
        if (handler is null)
        {
            return Results.NotFound();
        }

        var args = (await JsonNode.ParseAsync(context.Request.Body) as JsonObject) ?? new JsonObject();
        var token = Token(context.Request);
        return store.Write(data =>
        {
            var call = new Call(data, args, token, data.LearnerByToken(token)) { BaseUrl = $"{context.Request.Scheme}://{context.Request.Host}/" };
            if (call.Learner is null && handler.GetCustomAttribute<AnonymousAttribute>() is null)
            {
                return Results.Unauthorized();
            }
            try
            {
                return handler.Invoke(null, [call]) switch
                {
                    IResult result => result,
                    null => Results.NoContent(),
                    var answer => Results.Json(answer is JsonNode node ? node.DeepClone() : answer)
                };
            }
            catch (TargetInvocationException e) when (e.InnerException is ApiException api)
            {
                return Results.StatusCode((int)api.StatusCode);
            }
        });
    }

    /// <summary>The sign-in token of the request's bearer header ("" without one).</summary>
    public static string Token(HttpRequest request) => request.Headers.Authorization.ToString().Replace("Bearer ", "");
}

/// <summary>Marks a route that answers without a signed-in learner.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class AnonymousAttribute : Attribute { }

/// <summary>Ends a call with an HTTP status, e.g. 403 for a course the learner does not have.</summary>
public class ApiException(HttpStatusCode statusCode) : Exception
{
    public HttpStatusCode StatusCode { get; } = statusCode;
}

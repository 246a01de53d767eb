using A1TeilnehmerLibrary;
using A1TeilnehmerLibrary.Classes;
using CMS.Data.HttpClients;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1DMSWebApi;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1LibraryApi;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.Services;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Models;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

namespace A1Teilnehmer.Host;

/// <summary>The registration of the campus's services, shared by the host and the tests.</summary>
public static class CampusServices
{
    /// <summary>
    /// Everything the campus injects: the library's own services, the typed clients of the web
    /// API at <c>A1WebApi:BaseUrl</c> and the host's services. The tests call this too.
    /// </summary>
    public static IServiceCollection AddCampus(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddTeilnehmerLibrary();

        var baseAddress = new Uri(configuration["A1WebApi:BaseUrl"] ?? "http://localhost:5081/");
        void Api(HttpClient http) => http.BaseAddress = baseAddress;
        services.AddHttpClient<ITeilnehmerHttpClient, TeilnehmerHttpClient>(Api);
        services.AddHttpClient<TexteHttpClient>(Api);
        services.AddHttpClient<CMSHttpClient>(Api);
        services.AddHttpClient<LibraryHttpClient>(Api);
        services.AddHttpClient<DMSHttpClient>(Api);
        services.AddHttpClient<IAuthService, AuthService>(Api);
        // A plain client for the files the web API hands out by address (work material).
        services.AddScoped(_ => new HttpClient { BaseAddress = baseAddress });

        services.AddSingleton(configuration.GetSection("AppSettings").Get<AppSettings>() ?? new AppSettings());
        services.AddSingleton<FontAwesomeIconClasses>();
        services.AddScoped<IDocumentService, DocumentService>();
        return services;
    }
}

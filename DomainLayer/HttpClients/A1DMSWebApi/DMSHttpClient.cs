using Blazored.LocalStorage;
using Microsoft.Extensions.Configuration;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1DMSWebApi;

/// <summary>Typed client of the document management service that produces certificates (area "dms").</summary>
public partial class DMSHttpClient : A1HttpClient
{
    public DMSHttpClient(HttpClient http, ILocalStorageService localStorage, IConfiguration configuration)
        : base(http, localStorage, configuration, "dms") { }
}

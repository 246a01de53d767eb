using Blazored.LocalStorage;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients;
using Microsoft.Extensions.Configuration;

namespace CMS.Data.HttpClients;

/// <summary>Typed client of the institute's content management: news, specials, announcements (area "cms").</summary>
public partial class CMSHttpClient : A1HttpClient
{
    public CMSHttpClient(HttpClient http, ILocalStorageService localStorage, IConfiguration configuration)
        : base(http, localStorage, configuration, "cms") { }
}

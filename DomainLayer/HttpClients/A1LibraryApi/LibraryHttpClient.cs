using Blazored.LocalStorage;
using Microsoft.Extensions.Configuration;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1LibraryApi;

/// <summary>Typed client of the question libraries for practice and quizzes (area "library").</summary>
public partial class LibraryHttpClient : A1HttpClient
{
    public LibraryHttpClient(HttpClient http, ILocalStorageService localStorage, IConfiguration configuration)
        : base(http, localStorage, configuration, "library") { }
}

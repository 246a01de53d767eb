/*
 * Fetches texts by key through PostAsync, either for one key or for a list of keys, and both calls
 * return a list of A1TexteViewModel.
 */
using Blazored.LocalStorage;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Texte;
using Microsoft.Extensions.Configuration;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

/// <summary>Typed client of the web API's text store (area "texte").</summary>
public class TexteHttpClient : A1HttpClient
{
    public TexteHttpClient(HttpClient http, ILocalStorageService localStorage, IConfiguration configuration)
        : base(http, localStorage, configuration, "texte") { }

    public Task<(HttpResponseMessage, List<A1TexteViewModel>?)> GetTexteAsync(string textKey) => PostAsync<List<A1TexteViewModel>>(nameof(GetTexteAsync), new { textKey });

    /// <summary>
    /// The keys go as the single property textKeys, so one call covers all of them.
    /// </summary>
    public Task<(HttpResponseMessage, List<A1TexteViewModel>?)> GetTexteFromTextKeyListAsync(List<string> textKeys) => PostAsync<List<A1TexteViewModel>>(nameof(GetTexteFromTextKeyListAsync), new { textKeys });
}

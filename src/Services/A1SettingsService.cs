/*
 * Wraps the injected participant HTTP client to fetch the settings collection, returning the raw
 * response alongside the collection, which may be null; both methods issue the same request.
 */
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.Models.Core.Settings;
using System.Net.Http;
using System.Threading.Tasks;

namespace A1TeilnehmerLibrary.Services;

public class A1SettingsService : IA1SettingsService
{
    private readonly ITeilnehmerHttpClient teilnehmerHttpClient;

    public A1SettingsService(ITeilnehmerHttpClient client) 
    {
        teilnehmerHttpClient = client;
    }

    public async Task<(HttpResponseMessage, A1SettingsCollection?)> GetA1SettingsCollectionAsync()
    {
        return await teilnehmerHttpClient.GetA1SettingsAsync();
    }

    public (HttpResponseMessage, A1SettingsCollection?) GetA1SettingsCollection ()
    {
        // Blocks the caller until the asynchronous request finishes.
        return teilnehmerHttpClient.GetA1SettingsAsync().Result;
    }
}

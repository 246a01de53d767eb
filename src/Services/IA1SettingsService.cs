/*
 * Contract for loading the settings collection, either asynchronously or blocking, returning the
 * raw HTTP response together with the settings.
 */
using lorvirex.AcademyOne.Models.Core.Settings;
using System.Net.Http.Json;

namespace A1TeilnehmerLibrary.Services
{
    public interface IA1SettingsService
    {
        Task<(HttpResponseMessage responseMessage, A1SettingsCollection settings)> GetA1SettingsCollectionAsync();
        (HttpResponseMessage responseMessage, A1SettingsCollection settings) GetA1SettingsCollection();
    }
}

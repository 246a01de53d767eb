/*
 * Fetches certificates as raw bytes from the dms area; the result is null on failure or on a 204
 * answer.
 */
namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1DMSWebApi;

public partial class DMSHttpClient
{
    /// <summary>
    /// nameof turns the method name into the route, so renaming the method changes the address
    /// posted to.
    /// </summary>
    public Task<(HttpResponseMessage, byte[]?)> GetTeilnahmebescheininung(int studid, string kursKey, int aid, bool showLeistung) => PostAsync<byte[]>(nameof(GetTeilnahmebescheininung), new { studid, kursKey, aid, showLeistung });
    public Task<(HttpResponseMessage, byte[]?)> GetFinanzamtsbescheininung(int studid, string kursKey, int aid, int jahr) => PostAsync<byte[]>(nameof(GetFinanzamtsbescheininung), new { studid, kursKey, aid, jahr });
}

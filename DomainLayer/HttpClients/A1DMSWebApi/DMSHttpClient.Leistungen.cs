/*
 * Fetches task sheets as raw bytes from the dms area, by module detail id or study id. The result
 * is null on failure or on an empty 204 answer.
 */
namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1DMSWebApi;

public partial class DMSHttpClient
{
    public Task<(HttpResponseMessage, byte[]?)> GetAufgabenstellungModulLeistung(int modulLzDetailId) => PostAsync<byte[]>(nameof(GetAufgabenstellungModulLeistung), new { modulLzDetailId });
    public Task<(HttpResponseMessage, byte[]?)> GetAufgabenstellungStudiengangLeistung(int studiumLzId) => PostAsync<byte[]>(nameof(GetAufgabenstellungStudiengangLeistung), new { studiumLzId });
}

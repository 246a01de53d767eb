/*
 * Declares and implements three calls: an OpenAI answer to a request, and the learner's
 * organisational documents, both as a list and as one document's details.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Azure;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    /// <summary>
    /// The implementation below must repeat these tuple element names exactly, or it does not
    /// compile.
    /// </summary>
    Task<(HttpResponseMessage httpResponseMessage, AzureOpenAIResponse? azureOpenAIResponse)> GetOpenAIResponse(AzureOpenAIRequest request);
    Task<(HttpResponseMessage httpResponseMessage, List<DokumenteViewModel>? dokumente)> GetOrganisationsunterlagen(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// Takes the whole DokumenteViewModel, so an item from GetOrganisationsunterlagen can be passed
    /// back as is.
    /// </summary>
    Task<(HttpResponseMessage httpResponseMessage, DokumenteViewModel? dokumenteViewModel)> GetOrganisationsunterlagenDetails(DokumenteViewModel dokument);
}

public partial class TeilnehmerHttpClient
{
    /// <summary>
    /// Each argument is wrapped under its parameter name, as in { request }, so renaming a
    /// parameter renames the property that is sent.
    /// </summary>
    public Task<(HttpResponseMessage httpResponseMessage, AzureOpenAIResponse? azureOpenAIResponse)> GetOpenAIResponse(AzureOpenAIRequest request) => PostAsync<AzureOpenAIResponse>(nameof(GetOpenAIResponse), new { request });
    public Task<(HttpResponseMessage httpResponseMessage, List<DokumenteViewModel>? dokumente)> GetOrganisationsunterlagen(BaseTeilnehmer teilnehmer) => PostAsync<List<DokumenteViewModel>>(nameof(GetOrganisationsunterlagen), new { teilnehmer });
    public Task<(HttpResponseMessage httpResponseMessage, DokumenteViewModel? dokumenteViewModel)> GetOrganisationsunterlagenDetails(DokumenteViewModel dokument) => PostAsync<DokumenteViewModel>(nameof(GetOrganisationsunterlagenDetails), new { dokument });
}

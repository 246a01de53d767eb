using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Azure;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienmaterial;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Telerik.Blazor.Components;
using A1TeilnehmerLibrary.Classes;
using Microsoft.JSInterop;
using System.Net;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerAIPrompt : TeilnehmerComponentBaseClass
    {
        [Parameter] public List<string> Suggestions { get; set; }
        [Parameter] public List<AIPromptCommandDescriptor> PromptCommands { get; set; }
        [Inject] IJSRuntime JS { get; set; }

        AIPromptOutputItemDescriptor CopyingOutputItem { get; set; }

        public TelerikAIPrompt AIPrompt { get; set; }
        private bool isMediumDown { get; set; } = false;
        private bool isCitationWindowVisible { get; set; } = false;

        private string SelectedPrompt { get; set; }
        private AzureOpenAIResponse CurrentAiResponse { get; set; }
        private AzureChatCitationViewModel CurrentCitation { get; set; }

        private WindowState windowState { get; set; }

        private bool showPdfViewer { get; set; } = false;
        private bool isLoadingDoc { get; set; } = false;
        public DokumenteViewModel currentDokument { get; set; }


        protected override void OnInitialized()
        {
            windowState = isMediumDown ? WindowState.Maximized : WindowState.Default;
            base.OnInitialized();
        }

        private async Task HandlePromptRequest(AIPromptPromptRequestEventArgs args)
        {
            SelectedPrompt = args.Prompt;
            isCitationWindowVisible = false;
            CurrentAiResponse = null;

            if (CampusTeilnehmer?.CurrentKurs?.SearchIndexAI == null)
            {
                args.Output = "Dieser Studiengang enthält aktuell keine Datenquelle für KI-Funktionen.";
                return;
            }

            var request = new AzureOpenAIRequest { Prompt = SelectedPrompt, SearchIndexName = CampusTeilnehmer?.CurrentKurs?.SearchIndexAI?.ToLower() ?? "mabt" };
            var response = await teilnehmerService.GetOpenAIResponse(request);

            if (response.httpResponseMessage.IsSuccessStatusCode)
            {
                CurrentAiResponse = response.azureOpenAIResponse;

                var responseContent = response.azureOpenAIResponse?.Content ?? "";
                var citations = response.azureOpenAIResponse?.Citations;

                if (citations != null && citations.Any())
                {
                    for (var i = 0; i < citations.Count; i++)
                    {
                        citations[i].Content = WebUtility.HtmlEncode(citations[i].Content);
                        var reference = "<span class=\"me-2 fw-bolder k-text-tertiary small fst-italic\">" +
                            "Quelle: " + WebUtility.HtmlEncode(citations[i].Url) +
                            "</span>";
                        // Referenzen nicht verlinken

                        if (responseContent.Contains($"[doc{i + 1}]"))
                        {
                            responseContent = responseContent.Replace($"[doc{i + 1}]", reference);
                            citations[i].UsedInResponse = true;
                        }
                    }
                }
                args.Output = "<div class=\"mb-2 small\">" + WebUtility.HtmlEncode(CurrentAiResponse?.Intend) + "</div>" + responseContent;
            }
            else
            {
                args.Output = "Aktuell ist keine Abfrage möglich. Bitte versuche es später noch einmal.";
            }
        }

        private async Task HandleRetry(AIPromptOutputItemDescriptor output)
        {
            var args = new AIPromptPromptRequestEventArgs()
            {
                Prompt = SelectedPrompt,
                Output = output.Output,
                IsCancelled = false,
                OutputItem = output
            };
            await HandlePromptRequest(args);
        }

        private async Task OpenCitation(AzureChatCitationViewModel citation)
        {
            CurrentCitation = citation;
            CurrentCitation.Content = citation.Content?.Replace("\n", "<br/>");
            if (citation.Filepath?.Contains("Orga") ?? false)
            {
                var response = await teilnehmerService.GetOrganisationsunterlagen(CampusTeilnehmer);
                if (response.httpResponseMessage.IsSuccessStatusCode)
                {
                    var fileName = citation.Filepath.Substring(citation.Filepath.LastIndexOf("/") + 1);
                    var document = response.dokumente.Find(o => o.Dateiname == fileName);
                    if (document != null)
                    {
                        isLoadingDoc = documentService.IsWebEnvironment();
                        showPdfViewer = documentService.IsWebEnvironment();
                        await InvokeAsync(StateHasChanged);

                        document.LoadPdfBytes = true;
                        var tuple = await teilnehmerService.GetOrganisationsunterlagenDetails(document);

                        if (tuple.httpResponseMessage.IsSuccessStatusCode)
                        {
                            currentDokument = tuple.dokumenteViewModel;
                            if (!documentService.IsWebEnvironment())
                            {
                                await documentService.LoadDokumentExtern(currentDokument, false);
                            }
                        }
                        else
                        {
                            showPdfViewer = false;
                        }
                        isLoadingDoc = false;
                        await InvokeAsync(StateHasChanged);
                    }
                    else
                    {
                        isCitationWindowVisible = true;
                    }
                }
                else
                {
                    isCitationWindowVisible = true;
                }
            }
            else
            {
                isCitationWindowVisible = true;
            }
            await InvokeAsync(StateHasChanged);
        }

        public async Task HandleCommandExecute(AIPromptCommandExecuteEventArgs args)
        {
            if (SelectedPrompt == null)
            {
                args.Output = "For real command processing, please connect the component to a preferred AI service. You can use one of the items from the \"Prompt Suggestions\" section in the Prompt View to get a sample result.";
            }
        }

        public void OnDownload(PdfViewerDownloadEventArgs args)
        {
            args.FileName = currentDokument?.Dateiname ?? "";
        }

        public async Task CopyOutput(AIPromptOutputItemDescriptor output)
        {
            CopyingOutputItem = output;
            await JS.InvokeVoidAsync("copyTextToClipboard", output.Output);
            await Task.Delay(1000);
            CopyingOutputItem = null;
        }
    }
}

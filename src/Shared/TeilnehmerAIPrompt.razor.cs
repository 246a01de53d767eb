/*
 * Runs an AI prompt panel for a course participant. A submitted prompt goes to teilnehmerService
 * together with the current course's search index. The reply is HTML-encoded, its [docN] markers
 * are replaced by source labels, and it is rendered as markup in an output card. The latest
 * response is kept in CurrentAiResponse, and its cited sources appear as links in every card
 * footer. Clicking a link shows the citation text in a modal window, or for paths containing
 * "Orga" loads the matching organisational document as a PDF or opens it externally.
 */
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Azure;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using A1TeilnehmerLibrary.Classes;
using Microsoft.JSInterop;
using System.Net;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerAIPrompt : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Passed straight through to the TelerikAIPrompt as its prompt suggestions; this component
        /// never reads it.
        /// </summary>
        [Parameter] public List<string> Suggestions { get; set; }
        /// <summary>
        /// Passed through as the prompt's Commands; HandleCommandExecute handles their execution.
        /// </summary>
        [Parameter] public List<AIPromptCommandDescriptor> PromptCommands { get; set; }
        [Inject] IJSRuntime JS { get; set; }

        /// <summary>
        /// The output item whose copy button currently shows the Check icon. The card template
        /// compares it by reference with each item, so only the card that was just copied changes
        /// its icon.
        /// </summary>
        AIPromptOutputItemDescriptor CopyingOutputItem { get; set; }

        /// <summary>
        /// Filled by the component reference capture at the end of the render tree once the
        /// TelerikAIPrompt has rendered.
        /// </summary>
        public TelerikAIPrompt AIPrompt { get; set; }
        /// <summary>
        /// Set by the TelerikMediaQuery OnChange callback. It switches the citation window between
        /// full width and a fixed 800x600 size, and hides its Maximize action on small screens.
        /// </summary>
        private bool isMediumDown { get; set; } = false;
        /// <summary>
        /// Bound two-way to the citation window's Visible. Each new prompt request resets it to
        /// false, and OpenCitation sets it to true whenever it falls back to showing the plain
        /// citation text.
        /// </summary>
        private bool isCitationWindowVisible { get; set; } = false;

        /// <summary>
        /// Two-way bound to the prompt's Prompt parameter. It holds the last text typed or
        /// submitted, which HandleRetry sends again and HandleCommandExecute checks for null.
        /// </summary>
        private string SelectedPrompt { get; set; }
        /// <summary>
        /// The response whose citations the card footers list. It is null after a failed request,
        /// an early return or the reset at the start of each request, so the footers are then
        /// empty.
        /// </summary>
        private AzureOpenAIResponse CurrentAiResponse { get; set; }
        /// <summary>
        /// The citation shown in the text window. Its Content is already HTML-encoded by
        /// HandlePromptRequest before OpenCitation adds line breaks to it.
        /// </summary>
        private AzureChatCitationViewModel CurrentCitation { get; set; }

        private WindowState windowState { get; set; }

        /// <summary>
        /// Bound two-way to the maximised PDF window's Visible. OpenCitation only sets it to true
        /// in a web environment.
        /// </summary>
        private bool showPdfViewer { get; set; } = false;
        /// <summary>
        /// While true, the PDF window shows the loading spinner and leaves out the PdfViewer, so
        /// the viewer is only created once the bytes have arrived.
        /// </summary>
        private bool isLoadingDoc { get; set; } = false;
        /// <summary>
        /// The organisational document loaded for the PDF viewer. It supplies the window title, the
        /// PDF bytes and the file name used by OnDownload.
        /// </summary>
        public DokumenteViewModel currentDokument { get; set; }


        protected override void OnInitialized()
        {
            windowState = isMediumDown ? WindowState.Maximized : WindowState.Default;
            base.OnInitialized();
        }

        /// <summary>
        /// The reply text is HTML-encoded first, so the only raw markup in args.Output is the span
        /// and div this method adds itself. That output is rendered as a MarkupString in the card
        /// body. Example: with two citations and content "A [doc1] B [doc2]", the loop replaces
        /// "[doc1]" with a span reading "Quelle: " plus citation 0's encoded Url, and "[doc2]"
        /// likewise with citation 1's. Both citations are marked UsedInResponse. Encoding leaves
        /// the brackets untouched, so the markers can still be found after encoding.
        /// </summary>
        private async Task HandlePromptRequest(AIPromptPromptRequestEventArgs args)
        {
            SelectedPrompt = args.Prompt;
            // Resetting the state before any early return means an earlier citation window closes
            // and the footers show no stale sources while or after this request runs.
            isCitationWindowVisible = false;
            CurrentAiResponse = null;

            // Without a search index on the current course, the request is never sent and a fixed
            // message becomes the output.
            if (CampusTeilnehmer?.CurrentKurs?.SearchIndexAI == null)
            {
                args.Output = "Dieser Studiengang enthält aktuell keine Datenquelle für KI-Funktionen.";
                return;
            }

            var request = new AzureOpenAIRequest { Prompt = SelectedPrompt, SearchIndexName = CampusTeilnehmer?.CurrentKurs?.SearchIndexAI?.ToLower() ?? "mabt" };
            var response = await teilnehmerService.GetOpenAIResponse(request);

            // Any non-success status leaves CurrentAiResponse null and shows a fixed retry-later
            // message instead of the reply.
            if (response.httpResponseMessage.IsSuccessStatusCode)
            {
                // Same object as response.azureOpenAIResponse, so the in-place changes to its
                // citations below are also what the footers and OpenCitation later see.
                CurrentAiResponse = response.azureOpenAIResponse;

                var responseContent = WebUtility.HtmlEncode(response.azureOpenAIResponse?.Content ?? "");
                var citations = response.azureOpenAIResponse?.Citations;

                if (citations != null && citations.Any())
                {
                    // Citation index i matches the marker [doc{i+1}], so the first citation (i =
                    // 0) matches "[doc1]".
                    for (var i = 0; i < citations.Count; i++)
                    {
                        // The content is encoded in place on the stored citation, which
                        // OpenCitation later renders as markup.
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
                // The Intend text is encoded too and placed in a small div above the processed
                // reply.
                args.Output = "<div class=\"mb-2 small\">" + WebUtility.HtmlEncode(CurrentAiResponse?.Intend) + "</div>" + responseContent;
            }
            else
            {
                args.Output = "Aktuell ist keine Abfrage möglich. Bitte versuche es später noch einmal.";
            }
        }

        /// <summary>
        /// Builds fresh event args from SelectedPrompt, the text currently bound to the prompt box,
        /// and runs the normal request path. The result is written back into the same output item,
        /// so the existing card updates instead of a new one being added.
        /// </summary>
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
            output.Output = args.Output;
        }

        /// <summary>
        /// Picks how to show a cited source. Paths containing "Orga" are looked up by file name in
        /// the participant's organisational documents and shown as a PDF. Every other case,
        /// including a failed list request or no matching file, opens the text window with the
        /// citation content.
        /// </summary>
        private async Task OpenCitation(AzureChatCitationViewModel citation)
        {
            CurrentCitation = citation;
            // Replacing newlines with <br/> tags mutates the shared citation object, so the line
            // breaks persist if the same citation is opened again. Because the content was
            // HTML-encoded earlier, these tags are the only markup it contains.
            CurrentCitation.Content = citation.Content?.Replace("\n", "<br/>");
            if (citation.Filepath?.Contains("Orga") ?? false)
            {
                var response = await teilnehmerService.GetOrganisationsunterlagen(CampusTeilnehmer);
                if (response.httpResponseMessage.IsSuccessStatusCode)
                {
                    // Takes the text after the last '/': "x/y/Plan.pdf" gives "Plan.pdf". Without
                    // a '/', LastIndexOf returns -1, so the start index becomes 0 and the whole
                    // path is used.
                    var fileName = citation.Filepath.Substring(citation.Filepath.LastIndexOf("/") + 1);
                    var document = response.dokumente.Find(o => o.Dateiname == fileName);
                    if (document != null)
                    {
                        // In a web environment the PDF window opens at once with its spinner.
                        // Otherwise both flags stay false and the document is handed to
                        // LoadDokumentExtern after the details arrive.
                        isLoadingDoc = documentService.IsWebEnvironment();
                        showPdfViewer = documentService.IsWebEnvironment();
                        // Rendering here makes the spinner window visible before the detail
                        // request finishes.
                        await InvokeAsync(StateHasChanged);

                        // The flag travels with the document into
                        // GetOrganisationsunterlagenDetails, whose returned view model supplies
                        // the PdfBytes passed to the viewer.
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
                            // If the detail request fails, the PDF window closes again and the
                            // citation text window is not opened from this branch.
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

        /// <summary>
        /// Only writes an output when SelectedPrompt is null; otherwise the command event leaves
        /// args unchanged.
        /// </summary>
        public async Task HandleCommandExecute(AIPromptCommandExecuteEventArgs args)
        {
            if (SelectedPrompt == null)
            {
                args.Output = "For real command processing, please connect the component to a preferred AI service. You can use one of the items from the \"Prompt Suggestions\" section in the Prompt View to get a sample result.";
            }
        }

        /// <summary>
        /// Sets the download file name from the loaded document, or an empty string when no
        /// document is loaded.
        /// </summary>
        public void OnDownload(PdfViewerDownloadEventArgs args)
        {
            args.FileName = currentDokument?.Dateiname ?? "";
        }

        /// <summary>
        /// The card template shows the Check icon for this item while it is CopyingOutputItem. The
        /// one-second delay keeps that icon visible before the field is cleared again. The text is
        /// copied by a JavaScript function named copyTextToClipboard, called through IJSRuntime.
        /// </summary>
        public async Task CopyOutput(AIPromptOutputItemDescriptor output)
        {
            CopyingOutputItem = output;
            await JS.InvokeVoidAsync("copyTextToClipboard", output.Output);
            await Task.Delay(1000);
            CopyingOutputItem = null;
        }


        /// <summary>
        /// Renders four pieces in order: the citation text window, the maximised PDF window, the
        /// media query that feeds isMediumDown, and the AI prompt. The prompt's output template
        /// draws each result as a card.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<style>\r\n    .ai-prompt-popup .k-popup {\r\n    max-height: 500px;\r\n    }\r\n\r\n    .scrollable-content {\r\n    max-height: 500px;\r\n    overflow-y: auto;\r\n    overflow-x: hidden;\r\n    }\r\n</style>\r\n\r\n");
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikWindow>(1);
            // On medium-or-smaller screens the window fills the width and gets no fixed height.
            __builder.AddComponentParameter(2, "Width", isMediumDown ? "100%" : "800px");
            __builder.AddComponentParameter(3, "Height", isMediumDown ? "" : "600px");
            __builder.AddComponentParameter(4, "ThemeColor", "primary");
            __builder.AddComponentParameter(5, "Modal", true);
            __builder.AddComponentParameter(6, "Visible", isCitationWindowVisible);
            __builder.AddComponentParameter(7, "VisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => isCitationWindowVisible = __value, isCitationWindowVisible)));
            __builder.AddAttribute(8, "WindowActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // The Maximize action is offered only on wider screens; Close is always available.
                if (!isMediumDown) {
                    __builder2.OpenComponent<global::Telerik.Blazor.Components.WindowAction>(9);
                    __builder2.AddComponentParameter(10, "Name", "Maximize");
                    __builder2.AddComponentParameter(11, "Title", "Maximieren");
                    __builder2.CloseComponent();
                }
                __builder2.OpenComponent<global::Telerik.Blazor.Components.WindowAction>(12);
                __builder2.AddComponentParameter(13, "Name", "Close");
                __builder2.AddComponentParameter(14, "Title", "Schliessen");
                __builder2.CloseComponent();
            }
            ));
            __builder.AddAttribute(15, "WindowTitle", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(16, "div");
                __builder2.AddContent(17, CurrentCitation?.Title);
                __builder2.CloseElement();
            }
            ));
            __builder.AddAttribute(18, "WindowContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(19, "div");
                __builder2.AddAttribute(20, "class", "scrollable-content");
                // Rendered as raw markup, relying on the encoding in HandlePromptRequest plus the
                // <br/> tags added in OpenCitation.
                __builder2.AddContent(21, (Microsoft.AspNetCore.Components.MarkupString)(CurrentCitation?.Content ?? ""));
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(22, "\r\n\r\n");
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikWindow>(23);
            __builder.AddComponentParameter(24, "State", global::Telerik.Blazor.WindowState.Maximized);
            __builder.AddComponentParameter(25, "ThemeColor", "primary");
            __builder.AddComponentParameter(26, "Visible", showPdfViewer);
            __builder.AddComponentParameter(27, "VisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => showPdfViewer = __value, showPdfViewer)));
            __builder.AddAttribute(28, "WindowTitle", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(29, currentDokument?.Titel);
            }
            ));
            __builder.AddAttribute(30, "WindowActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::Telerik.Blazor.Components.WindowAction>(31);
                __builder2.AddComponentParameter(32, "Title", "Schliessen");
                __builder2.AddComponentParameter(33, "Name", "Close");
                __builder2.CloseComponent();
            }
            ));
            __builder.AddAttribute(34, "WindowContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::Telerik.Blazor.Components.TelerikLoaderContainer>(35);
                __builder2.AddComponentParameter(36, "Text", "Lade Dokument");
                __builder2.AddComponentParameter(37, "Visible", isLoadingDoc);
                __builder2.AddComponentParameter(38, "LoaderType", global::Telerik.Blazor.Components.LoaderType.InfiniteSpinner);
                __builder2.CloseComponent();
                // The PdfViewer appears only once loading has finished. Its download callback
                // names the file after currentDokument.
                if (!isLoadingDoc) {
                    __builder2.OpenComponent<global::lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.PdfViewer>(39);
                    __builder2.AddComponentParameter(40, "FileData", currentDokument?.PdfBytes);
                    __builder2.AddComponentParameter(41, "OnDownload", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Telerik.Blazor.Components.PdfViewerDownloadEventArgs>(this, OnDownload));
                    __builder2.CloseComponent();
                }
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(42, "\r\n\r\n");
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikMediaQuery>(43);
            __builder.AddComponentParameter(44, "Media", global::lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.MediumDown);
            // Each breakpoint change updates isMediumDown, which resizes the citation window on
            // the next render.
            __builder.AddComponentParameter(45, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action<bool>(matches => isMediumDown = matches)));
            __builder.CloseComponent();
            __builder.AddMarkupContent(46, "\r\n\r\n");
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikAIPrompt>(47);
            __builder.AddComponentParameter(48, "OnPromptRequest", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Telerik.Blazor.Components.AIPromptPromptRequestEventArgs>(this, HandlePromptRequest));
            __builder.AddComponentParameter(49, "OnCommandExecute", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Telerik.Blazor.Components.AIPromptCommandExecuteEventArgs>(this, HandleCommandExecute));
            __builder.AddComponentParameter(50, "ShowOutputRating", true);
            __builder.AddComponentParameter(51, "Commands", PromptCommands);
            __builder.AddComponentParameter(52, "PromptSuggestions", Suggestions);
            __builder.AddComponentParameter(53, "Prompt", SelectedPrompt);
            // Typing in the prompt box updates SelectedPrompt, and setting SelectedPrompt in code
            // updates the box.
            __builder.AddComponentParameter(54, "PromptChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SelectedPrompt = __value, SelectedPrompt)));
            __builder.AddAttribute(55, "OutputItemTemplate", (Microsoft.AspNetCore.Components.RenderFragment<global::Telerik.Blazor.Components.AIPromptOutputItemTemplateContext>)((aiContext) => (__builder2) => {
                __builder2.OpenComponent<global::Telerik.Blazor.Components.TelerikCard>(56);
                __builder2.AddAttribute(57, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<global::Telerik.Blazor.Components.CardHeader>(58);
                    __builder3.AddAttribute(59, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<global::Telerik.Blazor.Components.CardTitle>(60);
                        __builder4.AddAttribute(61, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.AddContent(62, aiContext.Output.Title);
                        }
                        ));
                        __builder4.CloseComponent();
                        if (!string.IsNullOrEmpty(aiContext.Output.Subtitle)) {
                            __builder4.OpenComponent<global::Telerik.Blazor.Components.CardSubTitle>(63);
                            __builder4.AddAttribute(64, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddContent(65, aiContext.Output.Subtitle);
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(66, "\r\n            ");
                    __builder3.OpenComponent<global::Telerik.Blazor.Components.CardBody>(67);
                    __builder3.AddAttribute(68, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenElement(69, "div");
                        // Output is rendered as markup, so the source spans built in
                        // HandlePromptRequest appear as styled elements.
                        __builder4.AddContent(70, (Microsoft.AspNetCore.Components.MarkupString)(aiContext.Output.Output));
                        __builder4.CloseElement();
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(71, "\r\n            ");
                    __builder3.OpenComponent<global::Telerik.Blazor.Components.CardActions>(72);
                    __builder3.AddAttribute(73, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        // Reference comparison with CopyingOutputItem picks the icon, so only the
                        // card being copied shows Check.
                        var icon = CopyingOutputItem == aiContext.Output ? "Check" : "Copy";
                        __builder4.OpenComponent<global::Telerik.Blazor.Components.TelerikButton>(74);
                        __builder4.AddComponentParameter(75, "ThemeColor", "primary");
                        __builder4.AddComponentParameter(76, "TabIndex", -1);
                        __builder4.AddComponentParameter(77, "Icon", icon);
                        __builder4.AddComponentParameter(78, "FillMode", "flat");
                        __builder4.AddComponentParameter(79, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CopyOutput(aiContext.Output)));
                        __builder4.AddAttribute(80, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.AddContent(81, "Kopieren");
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.OpenComponent<global::Telerik.Blazor.Components.TelerikButton>(92);
                        __builder4.AddComponentParameter(93, "ThemeColor", "primary");
                        __builder4.AddComponentParameter(94, "TabIndex", -1);
                        __builder4.AddComponentParameter(95, "Icon", fontawesome.Wiederholen);
                        __builder4.AddComponentParameter(96, "FillMode", "flat");
                        // Retry reruns the request using the current SelectedPrompt and overwrites
                        // this card's output.
                        __builder4.AddComponentParameter(97, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => HandleRetry(aiContext.Output)));
                        __builder4.AddAttribute(98, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.AddContent(99, "Wiederholen");
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(82, "\r\n            ");
                    __builder3.OpenComponent<global::Telerik.Blazor.Components.CardFooter>(83);
                    __builder3.AddAttribute(84, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        // Every card lists the citations of the latest response. Only citations
                        // marked UsedInResponse appear, and DistinctBy keeps the first one per
                        // Filepath, so two citations from the same file give one link. A null
                        // response yields an empty list and no links.
                        foreach (var citation in CurrentAiResponse?.Citations
                        ?.Where(c => c.UsedInResponse)
                        .DistinctBy(d => d.Filepath)
                        .ToList() ?? new List<AzureChatCitationViewModel>()) {
                            __builder4.OpenElement(85, "div");
                            __builder4.OpenElement(86, "a");
                            __builder4.AddAttribute(87, "role", "button");
                            __builder4.AddAttribute(88, "class", "k-text-primary fst-italic");
                            // The foreach variable is new for each iteration, so each link's click
                            // handler opens its own citation.
                            __builder4.AddAttribute(89, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenCitation(citation)));
                            __builder4.AddContent(90, citation.Filepath);
                            __builder4.CloseElement();
                            __builder4.CloseElement();
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // Stores the rendered TelerikAIPrompt instance in AIPrompt.
            __builder.AddComponentReferenceCapture(91, __value => AIPrompt = (global::Telerik.Blazor.Components.TelerikAIPrompt)__value);
            __builder.CloseComponent();
        }
    }
}

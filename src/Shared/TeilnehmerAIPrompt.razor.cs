using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Azure;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienmaterial;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Telerik.Blazor.Components;
using A1TeilnehmerLibrary.Classes;
using Microsoft.JSInterop;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerAIPrompt : TeilnehmerComponentBaseClass
    {

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<style>\r\n    .ai-prompt-popup .k-popup {\r\n    max-height: 500px;\r\n    }\r\n\r\n    .scrollable-content {\r\n    max-height: 500px;\r\n    overflow-y: auto;\r\n    overflow-x: hidden;\r\n    }\r\n</style>\r\n\r\n");
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikWindow>(1);
            __builder.AddComponentParameter(2, "Width", isMediumDown ? "100%" : "800px");
            __builder.AddComponentParameter(3, "Height", isMediumDown ? "" : "600px");
            __builder.AddComponentParameter(4, "ThemeColor", "primary");
            __builder.AddComponentParameter(5, "Modal", true);
            __builder.AddComponentParameter(6, "Visible", isCitationWindowVisible);
            __builder.AddComponentParameter(7, "VisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => isCitationWindowVisible = __value, isCitationWindowVisible)));
            __builder.AddAttribute(8, "WindowActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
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
                        __builder4.AddContent(70, (Microsoft.AspNetCore.Components.MarkupString)(aiContext.Output.Output));
                        __builder4.CloseElement();
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(71, "\r\n            ");
                    __builder3.OpenComponent<global::Telerik.Blazor.Components.CardActions>(72);
                    __builder3.AddAttribute(73, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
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
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(82, "\r\n            ");
                    __builder3.OpenComponent<global::Telerik.Blazor.Components.CardFooter>(83);
                    __builder3.AddAttribute(84, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        foreach (var citation in CurrentAiResponse?.Citations
                        ?.Where(c => c.UsedInResponse)
                        .DistinctBy(d => d.Filepath)
                        .ToList() ?? new List<AzureChatCitationViewModel>()) {
                            __builder4.OpenElement(85, "div");
                            __builder4.OpenElement(86, "a");
                            __builder4.AddAttribute(87, "role", "button");
                            __builder4.AddAttribute(88, "class", "k-text-primary fst-italic");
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
            __builder.AddComponentReferenceCapture(91, __value => AIPrompt = (global::Telerik.Blazor.Components.TelerikAIPrompt)__value);
            __builder.CloseComponent();
        }
    }
}

/*
 * Renders a card list of online lectures and one modal window that plays the selected video,
 * Lernblitz clip or audio track, keeping each item's watched position in step with playback.
 * BuildRenderTree emits a media query that feeds isMediumDown, the shared TelerikWindow, and one
 * card per item. The window is driven by PlayVideo, SelectedVideo, CurrentVirtualFilePath,
 * windowSize and windowState, and the card kind depends on file presence and release date. Clicks
 * go through ShowVideo, DownloadVideo or HearPodcast, which set that shared state so the re-render
 * after the callback opens the window. While a video plays, VideoStateChanged moves the stored
 * position forward and persists it at least ten seconds apart. Outside the web environment,
 * playback and download are handed to documentService, whose progress and download events are
 * subscribed in OnInitialized and removed in Dispose.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienmaterial;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Settings;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Telerik.Blazor.Components;
using Telerik.Blazor;
using lorvirex.AcademyOne.DomainLayer.Core.Services;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Media;
using Blazored.Video.Support;

namespace A1TeilnehmerLibrary.Shared;
/// <summary>
/// Implements IDisposable so the documentService handlers attached in OnInitialized are detached
/// when Blazor disposes the component.
/// </summary>
public class TeilnehmerStudienverlaufVideoList : TeilnehmerComponentBaseClass, IDisposable
{
    #region parameter
    /// <summary>
    /// Items shown as cards; a null list renders only the window and no cards. The event handlers
    /// and VideoStateChanged look up entries in this list by StudiumDokumentId and set their
    /// fields.
    /// </summary>
    [Parameter, EditorRequired]
    public List<TeilnehmerStudienmaterialViewModel> OnlineVorlesungen { get; set; }
    /// <summary>
    /// Every role except Dozent is held to the release date computed in BuildRenderTree; a Dozent
    /// sees each video with an MP4 file at once.
    /// </summary>
    [Parameter, EditorRequired]
    public CampusRolle Rolle { get; set; }
    /// <summary>
    /// Supplies AnzahlTageDownloadVorVersandDatum; when Settings or that value yields null, three
    /// days are used.
    /// </summary>
    [Parameter, EditorRequired]
    public A1SettingsCollection Settings { get; set; }
    /// <summary>
    /// Gates the InsertOCTracking call on each click and the position writes in VideoStateChanged,
    /// and is also passed on to VideoItem.
    /// </summary>
    [Parameter, EditorRequired]
    public bool trackingEnabled { get; set; }
    #endregion

    #region public fields
    /// <summary>
    /// Two-way bound to the window's Visible; ShowVideo and HearPodcast set it true, and the window
    /// sets it false when it closes.
    /// </summary>
    public bool PlayVideo { get; set; } = false;
    /// <summary>
    /// Item whose title the window shows and whose position VideoStateChanged advances; it is null
    /// until the first item is opened, which is why the render code reads it with ?..
    /// </summary>
    public TeilnehmerStudienmaterialViewModel SelectedVideo { get; set; }
    /// <summary>
    /// Source handed to VideoItem: the MP4 path set by ShowVideo or the MP3 path set by
    /// HearPodcast. Lernblitz items do not use it and play their own MP4 path.
    /// </summary>
    public string CurrentVirtualFilePath { get; set; }
    /// <summary>
    /// Set to Maximized or Default by ShowVideo; the window writes back changes made through its
    /// Maximize action.
    /// </summary>
    public WindowState windowState { get; set; }
    /// <summary>
    /// Starts at md; ShowVideo sets lg and HearPodcast sets sm, and the last value stays after the
    /// window closes.
    /// </summary>
    public string windowSize { get; set; } = "md";

    public bool IsLoading { get; set; } = true;

    #endregion
    #region private fields
    /// <summary>
    /// Written by the media query callback; when true the Maximize action is hidden and ShowVideo
    /// opens videos maximized.
    /// </summary>
    private bool isMediumDown { get; set; } = false;
    /// <summary>
    /// Position last sent through VideoPositionChanged, used to throttle writes; reset to null
    /// whenever an item is opened so the first time update for it is persisted.
    /// </summary>
    private TimeSpan? lastWrittenDokumentPosition { get; set; } = null;
    #endregion

    #region overrides
    /// <summary>
    /// Subscribes to the progress and download events only outside the web environment, the only
    /// mode in which ShowVideo and DownloadVideo hand items to documentService.
    /// </summary>
    protected override void OnInitialized()
    {
        if (!documentService.IsWebEnvironment())
        {
            documentService.VideoProgressChanged += OnVideoProgressChanged;
            documentService.MaterialDownloaded += OnVideoDownloaded;
        }
        base.OnInitialized();
    }

    /// <summary>
    /// Sequence numbers are fixed literals per call site so Blazor's diff can match frames across
    /// renders; the three card kinds use separate ranges, so a card switching kind is replaced
    /// rather than patched.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Because the callback is created with this as receiver, every change of the MediumDown
        // match re-renders this component and so updates the window's actions.
        builder.OpenComponent<TelerikMediaQuery>(0);
        builder.AddComponentParameter(1, "Media", WindowBreakPoints.MediumDown);
        builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isMediumDown = matches));
        builder.CloseComponent();

        // A single window serves all cards; its title and content are taken from SelectedVideo at
        // render time.
        builder.OpenComponent<TelerikWindow>(4);
        builder.AddComponentParameter(5, "Size", windowSize);
        builder.AddComponentParameter(6, "Modal", true);
        builder.AddComponentParameter(7, "CloseOnOverlayClick", true);
        builder.AddComponentParameter(8, "Resizable", true);
        // Visible and VisibleChanged form a two-way binding, so closing by overlay click or by the
        // Close action resets PlayVideo to false.
        builder.AddComponentParameter(9, "Visible", PlayVideo);
        builder.AddComponentParameter(10, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => PlayVideo = value));
        builder.AddComponentParameter(11, "State", windowState);
        builder.AddComponentParameter(12, "StateChanged", EventCallback.Factory.Create<WindowState>(this, value => windowState = value));
        builder.AddAttribute(13, "WindowTitle", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenElement(14, "div");
            titleBuilder.AddAttribute(15, "class", "text-truncate");
            titleBuilder.AddContent(16, SelectedVideo?.Titel);
            titleBuilder.CloseElement();
        }));
        builder.AddAttribute(17, "WindowActions", (RenderFragment)(actionsBuilder =>
        {
            // The Maximize action is offered only on wider screens; below MediumDown only Close is
            // rendered.
            if (!isMediumDown)
            {
                actionsBuilder.OpenComponent<WindowAction>(18);
                actionsBuilder.AddComponentParameter(19, "Name", "Maximize");
                actionsBuilder.AddComponentParameter(20, "Title", "Maximieren");
                actionsBuilder.CloseComponent();
            }
            actionsBuilder.OpenComponent<WindowAction>(21);
            actionsBuilder.AddComponentParameter(22, "Name", "Close");
            actionsBuilder.AddComponentParameter(23, "Title", "Schliessen");
            actionsBuilder.CloseComponent();
        }));
        builder.AddAttribute(24, "WindowContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenElement(25, "div");
            // Lernblitz items play through LernblitzItem with their MP4 path and without position
            // tracking; everything else, including MP3 tracks opened by HearPodcast, goes to
            // VideoItem. A null SelectedVideo falls into the else branch with null position and
            // source.
            if (SelectedVideo?.Lernblitz ?? false)
            {
                contentBuilder.OpenComponent<LernblitzItem>(26);
                contentBuilder.AddComponentParameter(27, "Source", SelectedVideo.VirtualFilePathMP4);
                contentBuilder.CloseComponent();
            }
            else
            {
                contentBuilder.OpenComponent<VideoItem>(28);
                // The stored position is passed in as the starting point, and each time update
                // comes back through VideoStateChanged.
                contentBuilder.AddComponentParameter(29, "DokumentPosition", SelectedVideo?.DokumentPosition);
                contentBuilder.AddComponentParameter(30, "OnTimeUpdated", EventCallback.Factory.Create<VideoState>(this, VideoStateChanged));
                contentBuilder.AddComponentParameter(31, "Source", CurrentVirtualFilePath);
                contentBuilder.AddComponentParameter(32, "TrackingEnabled", trackingEnabled);
                contentBuilder.CloseComponent();
            }
            contentBuilder.CloseElement();
        }));
        builder.CloseComponent();

        if (OnlineVorlesungen != null)
        {
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "k-card-deck flex-center flex-wrap ");
            foreach (TeilnehmerStudienmaterialViewModel item in OnlineVorlesungen)
            {
                // The poster falls back to DefaultPosterPath when the item's path is null or
                // whitespace; otherwise that path is joined to the service base address with
                // Path.Combine.
                string poster = DefaultPosterPath;
                if (!string.IsNullOrWhiteSpace(item.VirtualFilePathPoster))
                {
                    poster = Path.Combine(teilnehmerService.BaseAddress, item.VirtualFilePathPoster);
                }

                // Card choice: no MP4 file gives the missing card; an MP4 before its release date
                // gives the pending card for non-Dozent roles; otherwise the playable card.
                if (item.DateiVorhandenMP4)
                {
                    bool checkFrist = Rolle != CampusRolle.Dozent;
                    // Release date is DatumVon minus the configured days; for example DatumVon on
                    // day 10 with 3 days gives day 7, and the playable card is shown once
                    // DateTime.Today reaches it.
                    DateTime fristDatum = item.DatumVon.AddDays(-(Settings?.AnzahlTageDownloadVorVersandDatum ?? 3));

                    if (!checkFrist || DateTime.Today >= fristDatum)
                    {
                        builder.OpenComponent<TelerikCard>(35);
                        builder.AddComponentParameter(36, "Width", "300px");
                        builder.AddAttribute(37, "ChildContent", RenderAvailableCard(item, poster));
                        builder.CloseComponent();
                    }
                    else
                    {
                        builder.OpenComponent<TelerikCard>(100);
                        builder.AddComponentParameter(101, "Width", "300px");
                        builder.AddAttribute(102, "ChildContent", RenderPendingCard(item, poster, fristDatum));
                        builder.CloseComponent();
                    }
                }
                else
                {
                    builder.OpenComponent<TelerikCard>(131);
                    builder.AddComponentParameter(132, "Width", "300px");
                    builder.AddAttribute(133, "ChildContent", RenderMissingCard(item, poster));
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
        }
    }

    #endregion

    #region render fragments
    /// <summary>
    /// Shared by all three card kinds; the title attribute repeats the text so the full name is
    /// still available as a tooltip when text-truncate cuts it off.
    /// </summary>
    private static RenderFragment RenderCardTitle(TeilnehmerStudienmaterialViewModel item) => titleBuilder =>
    {
        titleBuilder.OpenElement(0, "div");
        titleBuilder.AddAttribute(1, "class", "text-truncate fs-6");
        titleBuilder.AddAttribute(2, "title", item.Titel);
        titleBuilder.AddContent(3, item.Titel);
        titleBuilder.CloseElement();
    };

    /// <summary>
    /// Playable card: header with title and optional duration, a clickable poster, and actions.
    /// Both the poster and the play icon call ShowVideo for the item captured by this closure.
    /// </summary>
    private RenderFragment RenderAvailableCard(TeilnehmerStudienmaterialViewModel item, string poster) => cardBuilder =>
    {
        cardBuilder.OpenComponent<CardHeader>(38);
        cardBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenComponent<CardTitle>(40);
            headerBuilder.AddAttribute(41, "ChildContent", RenderCardTitle(item));
            headerBuilder.CloseComponent();
            headerBuilder.OpenComponent<CardSubTitle>(47);
            headerBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(subTitleBuilder =>
            {
                if (item.Dauer.HasValue)
                {
                    subTitleBuilder.OpenElement(49, "span");
                    subTitleBuilder.AddAttribute(50, "class", "small");
                    subTitleBuilder.OpenElement(51, "i");
                    subTitleBuilder.AddAttribute(52, "class", "me-1 " + fontawesome.Dauer);
                    subTitleBuilder.AddAttribute(53, "title", "Dauer");
                    subTitleBuilder.CloseElement();
                    // The colons are escaped because TimeSpan custom formats treat them as
                    // literals only that way; 1 h 5 min 3 s prints 01:05:03.
                    subTitleBuilder.AddContent(55, item.Dauer.Value.ToString("hh\\:mm\\:ss"));
                    subTitleBuilder.CloseElement();
                }
            }));
            headerBuilder.CloseComponent();
        }));
        cardBuilder.CloseComponent();

        cardBuilder.OpenElement(57, "div");
        cardBuilder.AddAttribute(58, "role", "button");
        cardBuilder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowVideo(item)));
        cardBuilder.OpenComponent<CardImage>(60);
        cardBuilder.AddComponentParameter(61, "Class", "shadow-sm");
        cardBuilder.AddComponentParameter(62, "Src", poster);
        cardBuilder.CloseComponent();
        cardBuilder.CloseElement();

        cardBuilder.OpenComponent<CardBody>(64);
        cardBuilder.CloseComponent();

        cardBuilder.OpenComponent<CardActions>(66);
        cardBuilder.AddAttribute(67, "ChildContent", (RenderFragment)(actionsBuilder =>
        {
            actionsBuilder.OpenElement(68, "span");
            actionsBuilder.AddAttribute(69, "class", "k-text-primary");
            actionsBuilder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowVideo(item)));
            actionsBuilder.AddAttribute(71, "title", "Start");
            actionsBuilder.OpenElement(72, "i");
            actionsBuilder.AddAttribute(73, "class", fontawesome.Play + " fa-lg");
            actionsBuilder.CloseElement();
            actionsBuilder.CloseElement();

            // The download link, audio track icon and progress bar appear only in the web
            // environment; otherwise the actions hold just the play icon.
            if (documentService.IsWebEnvironment())
            {
                actionsBuilder.OpenElement(74, "a");
                actionsBuilder.AddAttribute(75, "class", "ms-2");
                // The browser fetches the file from href because of the download attribute; the
                // onclick callback runs alongside it and, in this environment, only marks the item
                // and records tracking.
                actionsBuilder.AddAttribute(76, "href", item.SourcePathMP4);
                actionsBuilder.AddAttribute(77, "target", "_blank");
                actionsBuilder.AddAttribute(78, "title", "Download (" + item.SizeSuffixMP4 + ")");
                actionsBuilder.AddAttribute(79, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DownloadVideo(item)));
                actionsBuilder.AddAttribute(80, "download");
                actionsBuilder.OpenElement(81, "i");
                actionsBuilder.AddAttribute(82, "class", fontawesome.Download + " fa-lg");
                actionsBuilder.CloseElement();
                actionsBuilder.CloseElement();

                // The audio icon appears only when an MP3 exists and opens the same window in
                // small size through HearPodcast.
                if (item.DateiVorhandenMP3)
                {
                    actionsBuilder.OpenElement(83, "span");
                    actionsBuilder.AddAttribute(84, "class", "k-text-primary");
                    actionsBuilder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HearPodcast(item)));
                    actionsBuilder.AddAttribute(86, "title", "Tonspur");
                    actionsBuilder.OpenElement(87, "i");
                    actionsBuilder.AddAttribute(88, "class", fontawesome.Podcast + " fa-lg");
                    actionsBuilder.CloseElement();
                    actionsBuilder.CloseElement();
                }

                actionsBuilder.OpenElement(89, "div");
                actionsBuilder.AddAttribute(90, "class", "w-100");
                actionsBuilder.OpenComponent<TelerikProgressBar>(91);
                // The bar fill uses ProzentGesehen on a 0 to 100 scale, while its centred label
                // shows the stored position as a time and stays empty while DokumentPosition is
                // null.
                actionsBuilder.AddComponentParameter(92, "Value", item.ProzentGesehen);
                actionsBuilder.AddComponentParameter(93, "Max", 100d);
                actionsBuilder.AddAttribute(94, "ChildContent", (RenderFragment)(progressBuilder =>
                {
                    progressBuilder.OpenComponent<ProgressBarLabel>(95);
                    progressBuilder.AddComponentParameter(96, "Visible", true);
                    progressBuilder.AddComponentParameter(97, "Position", ProgressBarLabelPosition.Center);
                    progressBuilder.AddAttribute(98, "Template", (RenderFragment<ProgressBarLabelTemplateContext>)(context => labelBuilder =>
                    {
                        labelBuilder.AddContent(99, item.DokumentPosition?.ToString("hh\\:mm\\:ss"));
                    }));
                    progressBuilder.CloseComponent();
                }));
                actionsBuilder.CloseComponent();
                actionsBuilder.CloseElement();
            }
        }));
        cardBuilder.CloseComponent();
    };

    /// <summary>
    /// Card for a video not yet released: no click handlers, only the poster and a footer naming
    /// the release date in the current culture's short date pattern.
    /// </summary>
    private RenderFragment RenderPendingCard(TeilnehmerStudienmaterialViewModel item, string poster, DateTime fristDatum) => cardBuilder =>
    {
        cardBuilder.OpenComponent<CardHeader>(103);
        cardBuilder.AddAttribute(104, "ChildContent", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenComponent<CardTitle>(105);
            headerBuilder.AddAttribute(106, "ChildContent", RenderCardTitle(item));
            headerBuilder.CloseComponent();
            headerBuilder.OpenComponent<CardSubTitle>(112);
            headerBuilder.AddAttribute(113, "ChildContent", (RenderFragment)(subTitleBuilder =>
            {
                if (item.Dauer.HasValue)
                {
                    subTitleBuilder.OpenElement(114, "i");
                    subTitleBuilder.AddAttribute(115, "class", "me-1 " + fontawesome.Dauer);
                    subTitleBuilder.AddAttribute(116, "title", "Dauer");
                    subTitleBuilder.CloseElement();
                    subTitleBuilder.AddContent(117, item.Dauer.Value.ToString("hh\\:mm\\:ss"));
                }
            }));
            headerBuilder.CloseComponent();
        }));
        cardBuilder.CloseComponent();

        cardBuilder.OpenComponent<CardImage>(119);
        cardBuilder.AddComponentParameter(120, "Class", "shadow");
        cardBuilder.AddComponentParameter(121, "Src", poster);
        cardBuilder.CloseComponent();

        cardBuilder.OpenComponent<CardFooter>(123);
        cardBuilder.AddAttribute(124, "ChildContent", (RenderFragment)(footerBuilder =>
        {
            footerBuilder.OpenElement(125, "span");
            footerBuilder.AddAttribute(126, "class", "k-text-warning small k-font-weight-bold");
            footerBuilder.OpenElement(127, "i");
            footerBuilder.AddAttribute(128, "class", fontawesome.Information + " fa-2x me-2 k-text-primary");
            footerBuilder.CloseElement();
            footerBuilder.AddContent(129, " ");
            footerBuilder.AddContent(130, $"Verfügbar ab {fristDatum:d}");
            footerBuilder.CloseElement();
        }));
        cardBuilder.CloseComponent();
    };

    /// <summary>
    /// Static because it uses no instance state: a placeholder subtitle, the poster, and a notice
    /// that the lecture is unavailable, with the file name as tooltip.
    /// </summary>
    private static RenderFragment RenderMissingCard(TeilnehmerStudienmaterialViewModel item, string poster) => cardBuilder =>
    {
        cardBuilder.OpenComponent<CardHeader>(134);
        cardBuilder.AddAttribute(135, "ChildContent", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenComponent<CardTitle>(136);
            headerBuilder.AddAttribute(137, "ChildContent", RenderCardTitle(item));
            headerBuilder.CloseComponent();
            headerBuilder.OpenComponent<CardSubTitle>(143);
            headerBuilder.AddAttribute(144, "ChildContent", (RenderFragment)(subTitleBuilder =>
            {
                subTitleBuilder.AddMarkupContent(145, "<span>-</span>");
            }));
            headerBuilder.CloseComponent();
        }));
        cardBuilder.CloseComponent();

        cardBuilder.OpenComponent<CardImage>(147);
        cardBuilder.AddComponentParameter(148, "Src", poster);
        cardBuilder.CloseComponent();

        cardBuilder.OpenComponent<CardBody>(150);
        cardBuilder.AddAttribute(151, "ChildContent", (RenderFragment)(bodyBuilder =>
        {
            bodyBuilder.OpenElement(152, "div");
            bodyBuilder.AddAttribute(153, "title", item.Dateiname);
            bodyBuilder.AddAttribute(154, "class", "alert-danger p-2 text-wrap");
            bodyBuilder.AddMarkupContent(155, "Die Online-Vorlesung steht aktuell nicht zur Verfügung. Bitte wende Dich an Deinen Studienbetreuer.");
            bodyBuilder.CloseElement();
        }));
        cardBuilder.CloseComponent();

        cardBuilder.OpenComponent<CardActions>(157);
        cardBuilder.CloseComponent();
    };
    #endregion

    #region dispose 
    /// <summary>
    /// Removes both handlers whatever the environment; removing a handler that was never added, as
    /// in the web environment, leaves the event unchanged.
    /// </summary>
    void IDisposable.Dispose()
    {
        documentService.VideoProgressChanged -= OnVideoProgressChanged;
        documentService.MaterialDownloaded -= OnVideoDownloaded;
    }
    #endregion

    #region event handlers
    /// <summary>
    /// InvokeAsync runs StateHasChanged on the component's dispatcher, as required when the event
    /// is raised from another thread. Items of other types, or with no matching entry in the list,
    /// are ignored.
    /// </summary>
    private async void OnVideoProgressChanged(object sender, VideoProgressChangedEventArgs args)
    {
        if (args.Item is ModulDokumenteViewModel modulDokument)
        {
            // List.Find returns the first match, so with duplicate ids only the first entry is
            // updated.
            TeilnehmerStudienmaterialViewModel studienmaterial = OnlineVorlesungen?.Find(md => md.StudiumDokumentId == modulDokument.ModulDokumentId);

            if (studienmaterial != null)
            {
                studienmaterial.DokumentPosition = modulDokument.DokumentPosition;
                await InvokeAsync(StateHasChanged);
            }
        }
    }

    /// <summary>
    /// Marks the matching entry downloaded and no longer downloading, then re-renders through
    /// InvokeAsync; entries are matched the same way as in the progress handler.
    /// </summary>
    private async void OnVideoDownloaded(object sender, MaterialDownloadedEventArgs args)
    {
        if (args.Item is ModulDokumenteViewModel modulDokument)
        {
            TeilnehmerStudienmaterialViewModel studienmaterial = OnlineVorlesungen?.Find(md => md.StudiumDokumentId == modulDokument.ModulDokumentId);

            if (studienmaterial != null)
            {
                studienmaterial.Downloaded = true;
                studienmaterial.IsDownloading = false;

                await InvokeAsync(StateHasChanged);
            }
        }
    }


    #endregion

    #region methods
    /// <summary>
    /// In the web environment this opens the shared window on the item; otherwise it copies the
    /// item into a ModulDokumenteViewModel and passes it to ShowVideoExtern with showOnline false.
    /// Both paths then record tracking.
    /// </summary>
    private async Task ShowVideo(TeilnehmerStudienmaterialViewModel studienMaterial)
    {
        if (documentService.IsWebEnvironment())
        {
            SelectedVideo = studienMaterial;
            lastWrittenDokumentPosition = null;
            CurrentVirtualFilePath = studienMaterial.VirtualFilePathMP4;
            windowSize = "lg";
            // Horizontal Lernblitz clips and narrow viewports open maximized; anything else opens
            // at default state with size lg.
            windowState = (studienMaterial.LernBlitzTyp == LernblitzTyp.Horizontal || isMediumDown) ? WindowState.Maximized : WindowState.Default;
            PlayVideo = true;
        }
        else
        {
            // A null StudiumDokumentId becomes ModulDokumentId 0 through GetValueOrDefault, and
            // the event handlers then cannot match it back, since null never equals 0.
            ModulDokumenteViewModel modulDokumenteViewModel = new ModulDokumenteViewModel
            {
                DateigroeßeMP4 = studienMaterial.DateigroeßeMP4,
                Dateiname = studienMaterial.Dateiname,
                DateiVorhandenMP4 = studienMaterial.DateiVorhandenMP4,
                DatumVon = studienMaterial.DatumVon,
                DokumentenTyp = studienMaterial.DokumentenTyp,
                DokumentPosition = studienMaterial.DokumentPosition,
                Lernblitz = studienMaterial.Lernblitz,
                LernblitzKey = studienMaterial.LernblitzKey,
                LernBlitzTyp = studienMaterial.LernBlitzTyp,
                LoadPdfBytes = studienMaterial.LoadPdfBytes,
                ModulDokumentId = studienMaterial.StudiumDokumentId.GetValueOrDefault(),
                PdfBytes = studienMaterial.PdfBytes,
                Studid = studienMaterial.Studid,
                KursKey = studienMaterial.KursKey,
                Titel = studienMaterial.Titel,
                VirtualFilePathMP4 = studienMaterial.VirtualFilePathMP4
            };

            await documentService.ShowVideoExtern(modulDokumenteViewModel, showOnline: false);
        }
        // Runs after the window state is set or after the external call has completed.
        StudienmaterialClicked(studienMaterial);
    }

    /// <summary>
    /// The tracking insert runs on the thread pool without being awaited, so the click returns at
    /// once and a failure in InsertOCTracking does not reach the UI.
    /// </summary>
    private void StudienmaterialClicked(TeilnehmerStudienmaterialViewModel studienmaterial)
    {
        if (trackingEnabled)
        {
            Task.Run(async () =>
            {
                await teilnehmerService.InsertOCTracking(studienmaterial);
            });
        }
    }

    /// <summary>
    /// Same unawaited pattern for persisting the position; within this component it is called only
    /// from VideoStateChanged under its ten-second throttle.
    /// </summary>
    private void VideoPositionChanged(TeilnehmerStudienmaterialViewModel studiumDokument)
    {
        Task.Run(async () =>
        {
            await teilnehmerService.SetStudiumDokumentPosition(studiumDokument);
        });
    }

    /// <summary>
    /// Outside the web environment the item is copied and handed to DownloadVideoExtern, and
    /// Downloaded is set once that call returns; in the web environment the browser link does the
    /// transfer and this only sets Downloaded. Both paths record tracking.
    /// </summary>
    private async Task DownloadVideo(TeilnehmerStudienmaterialViewModel teilnehmerStudienmaterial)
    {
        if (!documentService.IsWebEnvironment())
        {
            ModulDokumenteViewModel modulDokumenteViewModel = new ModulDokumenteViewModel
            {
                DateigroeßeMP4 = teilnehmerStudienmaterial.DateigroeßeMP4,
                Dateiname = teilnehmerStudienmaterial.Dateiname,
                DateiVorhandenMP4 = teilnehmerStudienmaterial.DateiVorhandenMP3,
                DokumentenTyp = teilnehmerStudienmaterial.DokumentenTyp,
                DokumentPosition = teilnehmerStudienmaterial.DokumentPosition,
                Lernblitz = teilnehmerStudienmaterial.Lernblitz,
                LernblitzKey = teilnehmerStudienmaterial.LernblitzKey,
                LoadPdfBytes = teilnehmerStudienmaterial.LoadPdfBytes,
                ModulDokumentId = teilnehmerStudienmaterial.StudiumDokumentId.GetValueOrDefault(),
                PdfBytes = teilnehmerStudienmaterial.PdfBytes,
                Titel = teilnehmerStudienmaterial.Titel,
                VirtualFilePathMP4 = teilnehmerStudienmaterial.VirtualFilePathMP4
            };

            await documentService.DownloadVideoExtern(modulDokumenteViewModel);
        }

        teilnehmerStudienmaterial.Downloaded = true;
        StudienmaterialClicked(teilnehmerStudienmaterial);
    }

    /// <summary>
    /// Opens the shared window on the item's MP3 path in small size; windowState keeps whatever the
    /// previous opening left, and the re-render after the click callback shows the window.
    /// </summary>
    private async Task HearPodcast(TeilnehmerStudienmaterialViewModel modulDok)
    {
        await Task.Run(() =>
        {
            SelectedVideo = modulDok;
            lastWrittenDokumentPosition = null;
            CurrentVirtualFilePath = modulDok.VirtualFilePathMP3;
            windowSize = "sm";
            PlayVideo = true;
        });
    }

    private void VisibleChangedHandler(bool currVisible)
    {
        PlayVideo = currVisible;
    }

    /// <summary>
    /// The position only moves forward: an update counts only when CurrentTime is past the stored
    /// position, so seeking back leaves the saved point unchanged. Writes are throttled: with the
    /// last written position at 95 s, updates at 100 s and 105 s change only memory, and 105.5 s is
    /// the first to be persisted.
    /// </summary>
    private async Task VideoStateChanged(VideoState state)
    {
        if (SelectedVideo != null)
        {
            if (SelectedVideo.DokumentPosition == null || state.CurrentTime > SelectedVideo.DokumentPosition.Value.TotalSeconds)
            {
                SelectedVideo.DokumentPosition = TimeSpan.FromSeconds(state.CurrentTime);
                // Copies the new position to the list entry with the same id so that card's
                // progress label shows it on the next render.
                TeilnehmerStudienmaterialViewModel studienmaterial = OnlineVorlesungen?.Find(md => md.StudiumDokumentId == SelectedVideo.StudiumDokumentId);

                if (studienmaterial != null)
                {
                    studienmaterial.DokumentPosition = SelectedVideo.DokumentPosition;
                }

                if (trackingEnabled && (lastWrittenDokumentPosition == null || state.CurrentTime > lastWrittenDokumentPosition.Value.TotalSeconds + 10))
                {
                    VideoPositionChanged(SelectedVideo);
                    // Records the position just sent, so the next write needs more than ten
                    // further seconds of playback.
                    lastWrittenDokumentPosition = SelectedVideo.DokumentPosition;
                }
            }
        }
    }
    #endregion
}

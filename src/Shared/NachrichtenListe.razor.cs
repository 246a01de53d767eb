/*
 * Shows the participant's personal forum messages in a grid, opens one message in a detail view,
 * and opens a modal editor for writing new messages or replies. OnInitializedAsync loads all
 * messages once into teilnehmerNachrichten and raises MessagesLoaded. The toolbar flips
 * ShowPostEingang and rebuilds filteredNachrichten from that cached list without calling the
 * server again. A row click calls ShowNachricht, which sets selectedNachricht; that makes
 * BuildRenderTree swap the grid for NachrichtDetail. WriteMessage and OnReplyNachricht fill
 * forumUserList and selectedEmpfaenger before showing the editor window, whose send callback posts
 * through teilnehmerService.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using A1TeilnehmerLibrary.Services;
using A1TeilnehmerLibrary.Classes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.SvgIcons;
using System.Text.RegularExpressions;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components.Web;

namespace A1TeilnehmerLibrary.Shared;

/// <summary>
/// teilnehmerService, baseTeilnehmer, CampusTeilnehmer, Dialogs and ServiceErrorMessage are not
/// declared in this class, so they come from TeilnehmerComponentBaseClass.
/// </summary>
public class NachrichtenListe : TeilnehmerComponentBaseClass
{
    // Listen
    private List<ForumUserViewModel> forumUserList { get; set; } = new List<ForumUserViewModel>();
    /// <summary>
    /// Recipients preselected in the editor. WriteMessage and OnReplyNachricht replace it with a
    /// new list every time, so an earlier choice never carries over.
    /// </summary>
    private List<ForumUserViewModel> selectedEmpfaenger { get; set; } = new List<ForumUserViewModel>();

    // ** Parameters ** //
    [Parameter] public int? MessageId { get; set; }
    /// <summary>
    /// Raised only when a message that was new is successfully marked as read on the server.
    /// </summary>
    [Parameter] public EventCallback<ForumPersonalMessageViewModel> MessageShown { get; set; }
    /// <summary>
    /// Receives the full unfiltered list after each successful load, never the inbox or sent
    /// subset.
    /// </summary>
    [Parameter] public EventCallback<List<ForumPersonalMessageViewModel>> MessagesLoaded { get; set; }

    private TelerikGrid<ForumPersonalMessageViewModel>? Grid { get; set; } = default!;
    /// <summary>
    /// Assigned by the reference capture during rendering and null before that, hence the
    /// null-conditional call in OnMailSendHandler.
    /// </summary>
    private TelerikNotification? NotificationComponent { get; set; } = default!;
    /// <summary>
    /// While null the grid or skeleton is rendered; while set, the detail view with close and reply
    /// buttons replaces them.
    /// </summary>
    private ForumPersonalMessageViewModel? selectedNachricht { get; set; } = default!;
    /// <summary>
    /// Cache of the last successful load; filteredNachrichten is always derived from it and is what
    /// the grid shows.
    /// </summary>
    private List<ForumPersonalMessageViewModel>? teilnehmerNachrichten { get; set; } = default!;
    private List<ForumPersonalMessageViewModel>? filteredNachrichten { get; set; } = default!;
    /// <summary>
    /// Bound to the window's Visible. It is set true by WriteMessage and OnReplyNachricht, and set
    /// false after a successful send or by the window's Close action through VisibleChanged.
    /// </summary>
    private bool showWindowWriteNachricht { get; set; } = default!;
    public WindowState WindowState { get; set; }
    /// <summary>
    /// True selects the inbox, meaning messages with ToUserId equal to TeilnehmerForumId; false
    /// selects messages whose FromUserId equals it.
    /// </summary>
    private bool ShowPostEingang { get; set; } = true;

    /// <summary>
    /// Replaces the toolbar and grid with a GridSkeleton during a full load or while marking all
    /// messages read.
    /// </summary>
    private bool isLoading { get; set; } = false;
    /// <summary>
    /// Shows the overlay loader without hiding the grid, while a single message, the recipient list
    /// or a send is in progress.
    /// </summary>
    private bool isLoadingNachricht { get; set; } = false;

    /// <summary>
    /// Kept current by the media query; it switches the grid between 450px height with size sm and
    /// 800px with size md.
    /// </summary>
    private bool isSmallDown { get; set; } = false;

    /// <summary>
    /// The path is appended directly, so BaseAddress has to end with a slash for the URL to be well
    /// formed.
    /// </summary>
    private string uploadSaveUrl { get { return teilnehmerService.BaseAddress + "api/upload/save"; } }

    /// <summary>
    /// Renders the media query, notification, editor window and loader on every pass, then either
    /// the list view or the detail view. Sequence numbers are fixed literals, so the diff matches
    /// the same frames across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikMediaQuery>(0);
        builder.AddAttribute(1, "Media", WindowBreakPoints.SmallDown);
        // An EventCallback created with this as receiver re-renders the component after the
        // handler, so the grid size updates right away.
        builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => { isSmallDown = matches; }));
        builder.CloseComponent();

        builder.OpenComponent<TelerikNotification>(3);
        builder.AddAttribute(4, "Class", "notificationClass");
        builder.AddAttribute(5, "HorizontalPosition", NotificationHorizontalPosition.Center);
        builder.AddAttribute(6, "VerticalPosition", NotificationVerticalPosition.Top);
        builder.AddComponentReferenceCapture(7, value => { NotificationComponent = value as TelerikNotification; });
        builder.CloseComponent();

        builder.OpenComponent<TelerikWindow>(8);
        builder.AddAttribute(9, "Modal", true);
        builder.AddAttribute(10, "State", WindowState.Maximized);
        builder.AddAttribute(11, "ThemeColor", "primary");
        builder.AddAttribute(12, "MaxHeight", "100%");
        // Visible and VisibleChanged form a two-way binding. Without the callback, closing the
        // window would leave the flag true and the window would not reopen on the next set.
        builder.AddAttribute(13, "Visible", showWindowWriteNachricht);
        builder.AddAttribute(14, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => { showWindowWriteNachricht = visible; }));
        builder.AddAttribute(15, "WindowTitle", (RenderFragment)(title => title.AddContent(0, "Nachricht")));
        builder.AddAttribute(16, "WindowContent", new RenderFragment(RenderEditor));
        builder.AddAttribute(17, "WindowActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<WindowAction>(0);
            actions.AddAttribute(1, "Name", "Close");
            actions.AddAttribute(2, "Title", "Schliessen");
            actions.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<TelerikLoaderContainer>(18);
        builder.AddAttribute(19, "Visible", isLoadingNachricht);
        builder.AddAttribute(20, "OverlayThemeColor", "light");
        builder.AddAttribute(21, "LoaderType", LoaderType.ConvergingSpinner);
        builder.CloseComponent();

        // Leaving the detail view recreates the grid from scratch, but it keeps the current inbox
        // or sent filter because ShowPostEingang is untouched.
        if (selectedNachricht == null)
        {
            if (isLoading)
            {
                builder.OpenComponent<GridSkeleton>(22);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<TelerikToolBar>(23);
                builder.AddAttribute(24, "Adaptive", true);
                builder.AddAttribute(25, "Size", "md");
                builder.AddAttribute(26, "ChildContent", new RenderFragment(RenderToolBar));
                builder.CloseComponent();

                builder.OpenComponent<TelerikGrid<ForumPersonalMessageViewModel>>(27);
                builder.AddAttribute(28, "Data", filteredNachrichten);
                builder.AddAttribute(29, "SelectionMode", GridSelectionMode.Single);
                builder.AddAttribute(30, "RowHeight", 60m);
                builder.AddAttribute(31, "PageSize", 25);
                builder.AddAttribute(32, "Height", isSmallDown ? "450px" : "800px");
                // Telerik virtual scrolling relies on the fixed RowHeight, Height and PageSize set
                // here to work out which rows to draw.
                builder.AddAttribute(33, "ScrollMode", GridScrollMode.Virtual);
                builder.AddAttribute(34, "OnRowClick", EventCallback.Factory.Create<GridRowClickEventArgs>(this, OnRowClickHandler));
                // Passed as a plain Action because the row class is computed synchronously from
                // IsNew.
                builder.AddAttribute(35, "OnRowRender", new Action<GridRowRenderEventArgs>(OnRowRenderHandler));
                builder.AddAttribute(36, "Size", isSmallDown ? "sm" : "md");
                builder.AddAttribute(37, "NoDataTemplate", (RenderFragment)(noData =>
                {
                    noData.OpenComponent<GridNoData>(0);
                    noData.CloseComponent();
                }));
                builder.AddAttribute(38, "GridColumns", new RenderFragment(RenderGridColumns));
                builder.AddComponentReferenceCapture(39, value => { Grid = value as TelerikGrid<ForumPersonalMessageViewModel>; });
                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "d-flex gap-2");
            builder.OpenComponent<TelerikButton>(42);
            builder.AddAttribute(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnNachrichtClosed));
            builder.AddAttribute(44, "Icon", fontawesome.X);
            builder.CloseComponent();
            // Reply is hidden when FromUserId is 1 or when sender and recipient ids match; for
            // example, FromUserId 7 and ToUserId 7 hides it. The close button is always rendered.
            if (selectedNachricht.FromUserId != 1 && selectedNachricht.FromUserId != selectedNachricht.ToUserId)
            {
                builder.OpenComponent<TelerikButton>(45);
                // The lambda reads selectedNachricht at click time. The button exists only while
                // that field is non-null.
                builder.AddAttribute(46, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnReplyNachricht(selectedNachricht)));
                builder.AddAttribute(47, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Antworten")));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenComponent<NachrichtDetail>(48);
            builder.AddAttribute(49, "Nachricht", selectedNachricht);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Hands the editor the same list instances that WriteMessage or OnReplyNachricht just
    /// assigned. CanEditEmpfaenger is always true, also for replies.
    /// </summary>
    private void RenderEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NachrichtEditor>(0);
        builder.AddAttribute(1, "EmpfaengerListe", forumUserList);
        builder.AddAttribute(2, "CanEditEmpfaenger", true);
        builder.AddAttribute(3, "SelectedEmpfaenger", selectedEmpfaenger);
        builder.AddAttribute(4, "OnEmailSend", EventCallback.Factory.Create<ForumMessageViewModel>(this, OnMailSendHandler));
        builder.AddAttribute(5, "UploadSaveUrl", uploadSaveUrl);
        builder.CloseComponent();
    }

    private void RenderToolBar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ToolBarButton>(0);
        builder.AddAttribute(1, "Title", "Neue Nachricht");
        builder.AddAttribute(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, WriteMessage));
        builder.AddAttribute(3, "Icon", fontawesome.NachrichtNeu);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Neue Nachricht")));
        builder.CloseComponent();

        builder.OpenComponent<ToolBarButton>(5);
        builder.AddAttribute(6, "Title", "Posteingang");
        builder.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowEmpfangendeNachrichten));
        builder.AddAttribute(8, "Icon", fontawesome.NachrichtenPosteingang);
        builder.CloseComponent();

        builder.OpenComponent<ToolBarButton>(9);
        builder.AddAttribute(10, "Title", "Gesendete Nachrichten");
        builder.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowGesendeteNachrichten));
        builder.AddAttribute(12, "Icon", fontawesome.NachrichtenGesendet);
        builder.CloseComponent();

        builder.OpenComponent<ToolBarSeparator>(13);
        builder.CloseComponent();

        builder.OpenComponent<ToolBarButton>(14);
        builder.AddAttribute(15, "Title", "Alle Nachrichten als gelesen markieren");
        builder.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AlleNachrichtenGelesen));
        builder.AddAttribute(17, "Icon", fontawesome.NachrichtGelesen);
        builder.CloseComponent();
    }

    /// <summary>
    /// The only column. Its template draws the whole preview: sender, date, subject and text.
    /// </summary>
    private void RenderGridColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridColumn>(0);
        builder.AddAttribute(1, "Field", "FromUser");
        builder.AddAttribute(2, "Title", "Nachricht");
        builder.AddAttribute(3, "Template", new RenderFragment<object>(RenderNachrichtVorschau));
        builder.CloseComponent();
    }

    /// <summary>
    /// The context arrives as object because the template is a RenderFragment&lt;object&gt;.
    /// Anything other than a message renders nothing.
    /// </summary>
    private RenderFragment RenderNachrichtVorschau(object context) => builder =>
    {
        if (context is not ForumPersonalMessageViewModel message) return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "role", "button");
        builder.OpenComponent<TelerikStackLayout>(2);
        builder.AddAttribute(3, "Orientation", StackLayoutOrientation.Vertical);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(inner =>
        {
            inner.OpenComponent<TelerikStackLayout>(0);
            // New messages get primary color and bold in the header row, matching the fw-semibold
            // row class from OnRowRenderHandler.
            inner.AddAttribute(1, "Class", message.IsNew ? "k-text-primary fw-bold text-wrap small" : "text-wrap small");
            inner.AddAttribute(2, "Orientation", StackLayoutOrientation.Horizontal);
            inner.AddAttribute(3, "HorizontalAlign", StackLayoutHorizontalAlign.Stretch);
            inner.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(0, "div");
                header.AddAttribute(1, "class", message.IsNew ? "fw-bold small" : "small");
                header.OpenElement(2, "span");
                header.AddAttribute(3, "class", "me-1");
                // The message id appears only as a hover title on the sender name.
                header.AddAttribute(4, "title", message.MessageId);
                header.AddContent(5, message.FromUser);
                header.CloseElement();
                header.CloseElement();

                header.OpenElement(6, "div");
                header.AddAttribute(7, "class", "text-end");
                // ToShortDateString formats with the current culture, so the date layout follows
                // the browser or server culture.
                header.AddContent(8, message.DatumVon.ToShortDateString());
                header.CloseElement();
            }));
            inner.CloseComponent();

            inner.OpenElement(5, "div");
            inner.AddAttribute(6, "class", "text-truncate");
            inner.AddContent(7, message.Betreff);
            inner.CloseElement();

            // A non-greedy match removes each tag on its own, so "<p>Hallo <b>du</b></p>" becomes
            // "Hallo du". The dot does not match newlines, so a tag split across lines stays. A
            // null Nachricht makes Regex.Replace throw.
            var nachrichtText = Regex.Replace(message.Nachricht, "<.*?>", string.Empty);
            inner.OpenElement(8, "div");
            inner.AddAttribute(9, "class", "text-truncate small mt-1");
            inner.AddContent(10, nachrichtText);
            inner.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    };

    /// <summary>
    /// The await on LoadNachrichten lets Blazor render the skeleton first. A message opened via
    /// MessageId is looked up only after the list and filter are in place.
    /// </summary>
    protected async override Task OnInitializedAsync()
    {
        await LoadNachrichten();
        if (MessageId.HasValue)
        {
            var message = teilnehmerNachrichten?.FirstOrDefault(m => m.MessageId == MessageId);
            if (message != null)
            {
                await ShowNachricht(message);
            }
        }
    }

    /// <summary>
    /// Clears isLoading on both success and failure. On failure teilnehmerNachrichten keeps its
    /// previous value, and MessagesLoaded is not raised.
    /// </summary>
    private async Task LoadNachrichten()
    {
        isLoading = true;
        (var httpResult, var nachrichten) = await teilnehmerService.GetNachrichten(baseTeilnehmer);
        if (httpResult.IsSuccessStatusCode)
        {
            teilnehmerNachrichten = nachrichten;
            // Example: a message with ToUserId 12 and TeilnehmerForumId 12 is kept in the inbox. A
            // null result from the service gives an empty list, so the grid shows its no-data
            // template instead of failing.
            filteredNachrichten = teilnehmerNachrichten?.Where(s => ShowPostEingang ? s.ToUserId == s.TeilnehmerForumId : s.FromUserId == s.TeilnehmerForumId).ToList()
                ?? new List<ForumPersonalMessageViewModel>();
            await MessagesLoaded.InvokeAsync(teilnehmerNachrichten);
        }
        else { await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler"); }
        isLoading = false;
    }

    /// <summary>
    /// Refilters only the cached list; new messages on the server stay unseen until LoadNachrichten
    /// runs again.
    /// </summary>
    private async Task FilterNachrichten()
    {
        filteredNachrichten = teilnehmerNachrichten?.Where(s => ShowPostEingang ? s.ToUserId == s.TeilnehmerForumId : s.FromUserId == s.TeilnehmerForumId).ToList()
            ?? new List<ForumPersonalMessageViewModel>();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Public because it is passed as an Action delegate. Rows whose item is not a message keep
    /// their default class.
    /// </summary>
    public void OnRowRenderHandler(GridRowRenderEventArgs args)
    {
        if (args.Item is ForumPersonalMessageViewModel nachricht)
        {
            args.Class = nachricht.IsNew ? "fw-semibold" : "";
        }
    }

    private async Task OnRowClickHandler(GridRowClickEventArgs args)
    {
        if (args.Item is ForumPersonalMessageViewModel nachricht)
        {
            await ShowNachricht(nachricht);
        }
    }

    /// <summary>
    /// Renders the loader before awaiting the server and selects the message even if marking it
    /// read fails. In that case IsNew stays true, and the next opening tries again.
    /// </summary>
    private async Task ShowNachricht(ForumPersonalMessageViewModel nachricht)
    {
        isLoadingNachricht = true;
        await InvokeAsync(StateHasChanged);
        selectedNachricht = nachricht;
        if (nachricht.IsNew)
        {
            (var httpResult, _) = await teilnehmerService.SetForumMessageGelesen(baseTeilnehmer, nachricht.MessageId);
            if (httpResult.IsSuccessStatusCode)
            {
                // Updates the cached object in place, so the grid shows the row as read without
                // reloading.
                nachricht.IsNew = false;
                await MessageShown.InvokeAsync(nachricht);
            }
        }
        isLoadingNachricht = false;
        await InvokeAsync(StateHasChanged);
    }

    private async Task ShowGesendeteNachrichten()
    {
        ShowPostEingang = false;
        await FilterNachrichten();
    }

    private async Task ShowEmpfangendeNachrichten()
    {
        ShowPostEingang = true;
        await FilterNachrichten();
    }

    /// <summary>
    /// The window opens only after the recipient list loads. On failure an alert is shown, and the
    /// window stays closed.
    /// </summary>
    private async Task WriteMessage()
    {
        isLoadingNachricht = true;
        await InvokeAsync(StateHasChanged);
        (var httpResult, var foren) = await teilnehmerService.GetForumEmpfaenger(baseTeilnehmer);
        if (httpResult.IsSuccessStatusCode)
        {
            forumUserList = foren;
            showWindowWriteNachricht = true;
            selectedEmpfaenger = new List<ForumUserViewModel>();
        }
        else { await Dialogs.AlertAsync("Fehler beim Laden der Empfänger.", "Fehler"); }
        isLoadingNachricht = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Passes null instead of a message id. Only after success is every cached message set to not
    /// new; MessageShown is not raised for them.
    /// </summary>
    private async Task AlleNachrichtenGelesen()
    {
        isLoading = true;
        await InvokeAsync(StateHasChanged);
        (var httpResult, _) = await teilnehmerService.SetForumMessageGelesen(baseTeilnehmer, null);
        if (httpResult.IsSuccessStatusCode)
        {
            teilnehmerNachrichten?.ForEach(n => n.IsNew = false);
        }
        else { await Dialogs.AlertAsync("Fehler beim Setzten des Status", "Fehler"); }
        isLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Fills STUDID and KURSKEY from CampusTeilnehmer before sending. The window closes only on
    /// success, so the editor stays open after a failure. The list is not reloaded here.
    /// </summary>
    private async Task OnMailSendHandler(ForumMessageViewModel message)
    {
        isLoadingNachricht = true;
        message.STUDID = CampusTeilnehmer.Studid;
        message.KURSKEY = CampusTeilnehmer.KursKey;
        (var httpResult, _) = await teilnehmerService.SendForumMessage(message);
        if (httpResult.IsSuccessStatusCode)
        {
            // The success notice closes itself after 3000 milliseconds.
            NotificationComponent?.Show(new NotificationModel
            {
                Text = "Die Nachricht wurde erfolgreich versendet.",
                ThemeColor = "success",
                CloseAfter = 3000
            });
            showWindowWriteNachricht = false;
        }
        else { await Dialogs.AlertAsync("Fehler beim Versenden der E-Mail.", "Fehler"); }
        isLoadingNachricht = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Works like WriteMessage, but it also preselects the original sender as recipient.
    /// </summary>
    private async Task OnReplyNachricht(ForumPersonalMessageViewModel message)
    {
        isLoadingNachricht = true;
        await InvokeAsync(StateHasChanged);
        (var httpResult, var foren) = await teilnehmerService.GetForumEmpfaenger(baseTeilnehmer);
        if (httpResult.IsSuccessStatusCode)
        {
            forumUserList = foren;
            showWindowWriteNachricht = true;
            selectedEmpfaenger = new List<ForumUserViewModel>();
            // Matches by display name, because the message carries FromUser as a name. The first
            // match wins, and no match leaves the recipient list empty.
            var teilnehmer = foren.Where(s => s.Name == message.FromUser).FirstOrDefault();
            if (teilnehmer != null) selectedEmpfaenger.Add(teilnehmer);
        }
        else { await Dialogs.AlertAsync("Fehler beim Laden der Empfänger.", "Fehler"); }
        isLoadingNachricht = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Clearing the selection brings back the list view on the next render.
    /// </summary>
    private async Task OnNachrichtClosed()
    {
        selectedNachricht = null;
        await InvokeAsync(StateHasChanged);
    }
}

/*
 * Backs the /anmeldecenter page. On start it sends participants without open files back to the
 * root. It keeps the selected file and its open tab id, and shows an editor window for signing a
 * contract upload. OpenVertragWindow builds the editor URL and opens the window.
 * CloseVertragsWindow shows a success notice and hides the window again. Internal navigation is
 * cancelled for participants flagged IsAnmeldecenterOnly.
 */
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared.Anmeldecenter;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Pages;

[Route("/anmeldecenter")]
public partial class Anmeldecenter : TeilnehmerBasePage
{
    [Inject]
    private NavigationManager? navi { get; set; }
    private TelerikNotification? NotificationComponent { get; set; }
    private AktenInfo? Akte { get; set; } = null;
    private string? EditorUrl { get; set; }
    private bool showVertragWindow { get; set; } = false;
    private bool IsSmallDown { get; set; } = false;
    private int? openTabId = null;


    protected override async Task OnInitializedAsync()
    {
        // The test is != true, so a null participant or a null flag also redirects, not only
        // false.
        if (CampusTeilnehmer?.HasOffeneAkten != true)
        {
            this.navi?.NavigateTo("/", forceLoad: false);
        }
    }

    public async Task StudentenAkteChangedHandler(AktenInfo akte)
    {
        // The tab id is copied from the passed file, so both fields come from the same selection.
        this.openTabId = akte.OpenTabId;
        this.Akte = akte;
    }
    public async Task CloseAkte()
    {
        this.Akte = null;
    }

    public async Task CloseEditor()
    {
        showVertragWindow = false;
    }

    private async Task OnBeforeInternalNavigation(LocationChangingContext locationChangingContext)
    {
        if (this.CampusTeilnehmer?.IsAnmeldecenterOnly == true)
        {
            // Cancels the internal location change, so these participants stay on this page.
            locationChangingContext.PreventNavigation();
        }
    }

    public async Task OpenVertragWindow(int? uploadId)
    {
        // Sets the open tab id to 3 each time the window opens, whatever tab was open before.
        this.openTabId = 3;

        // Interpolation turns null parts into empty text, e.g. uploadId null gives
        // ".../vertrag/?tnSign=true...". The participant token travels in the query as authkey.
        EditorUrl = $"{AppSettings?.OnlineEditorPath}/vertrag/{uploadId}?tnSign=true&isOnlySign=true&authkey={CampusTeilnehmer?.Token}";
        showVertragWindow = true;
    }

    private async Task CloseVertragsWindow()
    {
        NotificationComponent?.Show(new NotificationModel
        {
            Text = "Das Dokument wurde erfolgreich signiert.",
            ThemeColor = "success",
            CloseAfter = 3000
        });

        showVertragWindow = false;
        // InvokeAsync runs StateHasChanged on the component's dispatcher, so the hidden window is
        // rendered.
        await InvokeAsync(StateHasChanged);
    }
}

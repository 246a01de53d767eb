/*
 * Code-behind for a contact-person list component. On initialization it fetches the list for the
 * current participant through the participant service, and shows an alert if the response fails.
 * Selecting an entry for the profile window or popover happens only when that entry has a
 * non-blank profile description. Otherwise the current selection and view stay as they were.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace A1TeilnehmerLibrary.Shared;
public partial class AnsprechpartnerListe : TeilnehmerComponentBaseClass
{
    private TelerikPopover? PopoverRef { get; set; }
    private List<AnsprechpartnerViewModel>? ansprechpartnerListe { get; set; }
    private bool showWindow { get; set; }
    private bool isLoadingProfil { get; set; }
    private bool isLoading { get; set; }
    private AnsprechpartnerViewModel? selectedAnsprechpartner { get; set; }

    private bool isSmallDown { get; set; }
    /// <summary>
    /// Read from the service on each access, so it follows the service's current base address.
    /// </summary>
    private string apiBasePath => teilnehmerService.BaseAddress;

    protected override async Task OnInitializedAsync()
    {
        await LoadAnsprechpartner();
    }

    private async Task LoadAnsprechpartner()
    {
        isLoading = true;
        var (resp, data) = await teilnehmerService.GetAnsprechpartnerAsync(baseTeilnehmer);

        if (resp.IsSuccessStatusCode)
        {
            ansprechpartnerListe = data;
        }
        else
        {
            await Dialogs.AlertAsync("Fehler beim Laden der Ansprechpartner.", "Fehler");
        }
        // Reached on both the success and the failure path, so the alert does not leave the
        // loading flag set.
        isLoading = false;
    }

    private async Task ShowProfil(AnsprechpartnerViewModel ansprechpartner)
    {
        if (string.IsNullOrWhiteSpace(ansprechpartner.Profilbeschreibung))
        {
            return;
        }
        selectedAnsprechpartner = ansprechpartner;
        showWindow = true;
        // InvokeAsync runs the re-render on the renderer's context, so the window opens with the
        // new selection.
        await InvokeAsync(StateHasChanged);
    }

    private void BeforeOpenPopover(AnsprechpartnerViewModel ansprechpartner)
    {
        if (string.IsNullOrWhiteSpace(ansprechpartner.Profilbeschreibung))
        {
            return;
        }
        selectedAnsprechpartner = ansprechpartner;
        // Refreshing re-renders the popover so its content shows the entry just selected rather
        // than the previous one.
        PopoverRef.Refresh();
    }
    private void ClosePopover()
    {
        PopoverRef.Hide();
    }
    private async Task OpenLink(string url)
    {
        // new Uri(url) throws UriFormatException for a relative or malformed url.
        await documentService.OpenUri(new Uri(url), false);
    }

}

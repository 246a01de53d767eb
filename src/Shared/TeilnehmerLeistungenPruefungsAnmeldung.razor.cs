using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using A1TeilnehmerLibrary.Classes;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;

namespace A1TeilnehmerLibrary.Shared;

public partial class TeilnehmerLeistungenPruefungsAnmeldung : TeilnehmerComponentBaseClass
{
    #region Capture Section

    [Parameter, EditorRequired]
    public TeilnehmerValidierungsResultViewModel? TeilnehmerValidierungsResult { get; set; }

    [Parameter, EditorRequired]
    public List<TeilnehmerSeminarEinheitViewModel>? PruefungsSeminare { get; set; }

    [Parameter, EditorRequired]
    public EventCallback<int> OnPruefungBuchen { get; set; }
    #endregion

    #region Variables Section
    /// <summary>
    /// Texte als Dictionary<TextKey, Text>
    /// </summary>
    private Dictionary<string, string> a1TexteDictionary { get; set; } = new();

    /// <summary>
    /// Die Anzahl der noch freien Plätze ist 0, deshalb ist die Prüfung ausgebucht (wenn null offen).
    /// </summary>
    private bool IsVeranstaltungVoll { get; set; } = false;

    /// <summary>
    /// Prüfung ist außerhalb des Betreuungszeitraumes
    /// </summary>
    private bool isAußerhalbDesBZ { get; set; } = false;

    private int? selectedSemEinheitId;
    public int? SelectedSemEinheitId
    {
        get => selectedSemEinheitId;
        set
        {
            // The dropdown writes here through @bind-Value, so selecting a date is what updates
            // the warnings shown below the list.
            selectedSemEinheitId = value;

            if (selectedSemEinheitId.HasValue)
            {
                // The full flag is recomputed whenever a date is selected; the outside-support flag
                // only when the course has a support period end, otherwise it keeps its value.
                var seminareinheit = PruefungsSeminare?.FirstOrDefault(a => a.SeminarEinheitId == selectedSemEinheitId);
                // A date not found in PruefungsSeminare counts as full, so the sign-up button
                // stays disabled.
                IsVeranstaltungVoll = !(seminareinheit?.HasFreiePlaetze ?? false);
                var betreuungszeitraumEnde = CampusTeilnehmer.CurrentKurs?.BetreungszeitraumEnde;
                if (betreuungszeitraumEnde.HasValue)
                {
                    var vonPruefung = seminareinheit?.Von;

                    // wenn Betreuungszeitraumende vor der Prüfung liegt
                    isAußerhalbDesBZ = betreuungszeitraumEnde.HasValue && vonPruefung.HasValue && (betreuungszeitraumEnde.GetValueOrDefault() < vonPruefung.GetValueOrDefault());
                }
            }
        }
    }
    #endregion

    #region Async Control Section

    private static List<string> A1TexteKeysRequired
    {
        get
        {
            return new() { "TeilnehmerCampus_Pruefungsanmeldung_Text", "TeilnehmerCampus_Pruefungsanmeldung_Text2" };
        }
    }

    protected override async Task OnInitializedAsync()
    {

        var (textResponse, texte) = await texteService.GetTexteFromTextKeyListAsync(A1TexteKeysRequired);

        // On a failed text request the dictionary stays empty and the markup falls back to showing
        // the text keys themselves.
        if (textResponse.IsSuccessStatusCode && texte is not null)
            a1TexteDictionary = texte.ToDictionary(t => t.TextKey ?? "", t => t.Text ?? "");

    }

    #endregion

    #region Event Handlers Section

    private async Task OnOpenPruefungBuchenClickHandler()
    {
        // The button is enabled only with a selection, but the check also keeps a stray click from
        // invoking the callback without an id.
        if (SelectedSemEinheitId.HasValue)
            await OnPruefungBuchen.InvokeAsync(SelectedSemEinheitId.Value);
    }

    #endregion
}

/*
 * Shows the exam registration for one participant's module. After the first render it checks the
 * exam prerequisites for TeilnehmerModulId. If that check succeeds, it fetches the exam seminars
 * for SeminarTemplateId. Both results then go to TeilnehmerLeistungenPruefungsAnmeldung, and a
 * GridSkeleton stands in until loading ends. Booking flows back from the child through
 * OnPruefungBuchen, which calls the service and updates the in-memory validation result.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.SvgIcons;

namespace A1TeilnehmerLibrary.Shared;

public class TeilnehmerModulAbschlusspruefung : TeilnehmerComponentBaseClass
{
    [Parameter, EditorRequired]
    public Guid? TeilnehmerModulId { get; set; }
    [Parameter, EditorRequired]
    public int? SeminarTemplateId { get; set; }
    private List<TeilnehmerSeminarEinheitViewModel> Termine { get; set; }
    private TeilnehmerValidierungsResultViewModel TeilnehmerValidierungsResult { get; set; }

    /// <summary>
    /// Starts true, so the first render always shows the skeleton; only OnAfterRenderAsync sets it
    /// to false.
    /// </summary>
    private bool isLoading { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (isLoading)
        {
            builder.OpenComponent<GridSkeleton>(0);
            builder.CloseComponent();
            return;
        }
        // After loading, Termine and TeilnehmerValidierungsResult can still be null, if a
        // parameter was null or a service call failed; they are passed on as they are.
        builder.OpenComponent<TeilnehmerLeistungenPruefungsAnmeldung>(1);
        builder.AddComponentParameter(2, "PruefungsSeminare", Termine);
        builder.AddComponentParameter(3, "TeilnehmerValidierungsResult", TeilnehmerValidierungsResult);
        builder.AddComponentParameter(4, "OnPruefungBuchen", EventCallback.Factory.Create<int>(this, OnPruefungBuchen));
        builder.CloseComponent();
    }

    /// <summary>
    /// Loading runs on the first render only, so later parameter changes do not reload. Seminars
    /// are requested only after the prerequisite check succeeds, and only while Termine is unset.
    /// The flag is cleared and a render requested even when a parameter is null or a call fails.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            if (TeilnehmerModulId != null) {
                if (SeminarTemplateId != null) {
                    isLoading = true;
                    await InvokeAsync(() => StateHasChanged());
                    var resultValidation = await teilnehmerService.CheckModulAbschlusspruefungVoraussetzungen(baseTeilnehmer, TeilnehmerModulId.Value);
                    if (resultValidation.Item1.IsSuccessStatusCode)
                    {
                        TeilnehmerValidierungsResult = resultValidation.Item2;
                        if (Termine == null)
                        {
                            // The seminar form is fixed to exams, and the template id narrows the
                            // list to this module's exam seminars.
                            var result = await teilnehmerService.GetPruefungsSeminare(SeminarFormen.PRÜFUNG, SeminarTemplateId);
                            if (result.Item1.IsSuccessStatusCode)
                            {
                                Termine = result.Item2;
                            }
                            else
                            {
                                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                            }
                        }
                    } else
                    {
                        await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                    }
                }
            }
            isLoading = false;
            await InvokeAsync(() => StateHasChanged());
        }
    }

    private async Task OnPruefungBuchen(int id)
    {
        // The id comes from the child's callback and names the chosen exam seminar.
        var result = await teilnehmerService.AddModulAbschlussPruefung(baseTeilnehmer, TeilnehmerModulId!.Value, id);
        if (result.IsSuccessStatusCode)
        {
            await Dialogs.AlertAsync("Du hast Dich erfolgreich zur Prüfung angemeldet.", "Prüfungsanmeldung");
            // Appending a rejection reason to the in-memory result records the new registration
            // without asking the service for the prerequisites again.
            TeilnehmerValidierungsResult!.AblehnungsGründe.Add("Eine Prüfungsanmeldung liegt bereits vor.");
        }
        else
        {
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }
    }
}

/*
 * Loads a participant's module evaluation once after the first render, lets the user answer it,
 * and saves it when the wizard completes. Loading and saving go through teilnehmerService, and a
 * failed status code shows an alert dialog. A successful save raises OnModulEvaluationFinished
 * with the saved view model. The loaded model lives in a private field that the completion handler
 * reads.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Shared;

public partial class ModulEvaluation : TeilnehmerComponentBaseClass
{
    [Parameter, EditorRequired]
    public Guid? ModulId { get; set; }

    [Parameter]
    public EventCallback<TeilnehmerModulEvaluationViewModel> OnModulEvaluationFinished { get; set; }

    private TeilnehmerModulEvaluationViewModel teilnehmerModulEvaluation { get; set; }

    /// <summary>
    /// Yes/No answer options. Each entry uses the same text, "Ja" or "Nein", as both key and label.
    /// </summary>
    private List<KeyValuePair<string, string>> AntwortMoeglichkeitenTyp8 { get; set; }

    protected override async Task OnInitializedAsync()
    {
        AntwortMoeglichkeitenTyp8 = new List<KeyValuePair<string, string>>();
        AntwortMoeglichkeitenTyp8.Add(new KeyValuePair<string, string>("Ja", "Ja"));
        AntwortMoeglichkeitenTyp8.Add(new KeyValuePair<string, string>("Nein", "Nein"));
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Loading happens only on the first render and only when ModulId is set. Otherwise the
        // evaluation field stays null.
        if (firstRender)
        {
            if (this.ModulId.HasValue)
            {
                await this.LoadModulEvaluation(this.ModulId.Value);
            }
        }
    }

    private async Task OnWizardComplete()
    {
        // Questions of type 6 and 10 hold their answer in AntwortAsInt, so it is copied into the
        // string Antwort before saving. For example, 4 becomes "4".
        foreach (var frage in teilnehmerModulEvaluation.Fragen.Where(s => s.ModulEvaluationFrageTypId == 6 || s.ModulEvaluationFrageTypId == 10))
        {
            frage.Antwort = frage.AntwortAsInt.ToString();
        }
        await this.SaveModulEvaluation(teilnehmerModulEvaluation);
    }

    private async Task LoadModulEvaluation(Guid modulId)
    {
        // Rerenders both before and after the request, so the view reflects each state.
        await InvokeAsync(StateHasChanged);

        var (result, teilnehmerModulEvaluation) = await this.teilnehmerService.GetTeilnehmerModulEvaluation(baseTeilnehmer, modulId);
        if (result.IsSuccessStatusCode)
        {
            // The tuple local shadows the field, so the "this." qualifier is what stores the
            // result.
            this.teilnehmerModulEvaluation = teilnehmerModulEvaluation;
        }
        else
        {
            await Dialogs.AlertAsync("Fehler beim Laden der Modulevaluation.", "Fehler");
        }

        await InvokeAsync(StateHasChanged);
    }

    private async Task SaveModulEvaluation(TeilnehmerModulEvaluationViewModel modulEvaluation)
    {
        var (result, success) = await this.teilnehmerService.SaveModulEvaluation(modulEvaluation);
        if (result.IsSuccessStatusCode)
        {
            // The parent is notified only when the status code indicates success.
            await OnModulEvaluationFinished.InvokeAsync(modulEvaluation);
        }
        else
        {
            await Dialogs.AlertAsync("Fehler beim Speichern der Modulevaluation.", "Fehler");
        }
    }
}

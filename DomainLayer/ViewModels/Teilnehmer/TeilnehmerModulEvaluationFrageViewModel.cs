namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>One question of a module evaluation; the type says how it is answered (1 text, 6 grade 1–6, 8 yes/no, 10 scale 0–5).</summary>
public class TeilnehmerModulEvaluationFrageViewModel
{
    public int ModulEvaluationFrageId { get; set; }
    public int ModulEvaluationFrageTypId { get; set; }
    public string? Frage { get; set; }
    public int Ranking { get; set; }
    public int WizardStep { get; set; }
    public string? WizardStepText { get; set; }
    public int WizardStepRanking { get; set; }
    public string? Antwort { get; set; }
    public int AntwortAsInt { get; set; }
}

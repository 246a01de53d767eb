using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>An event unit as the learner sees it: his booking, waiting-list place and evaluation.</summary>
public class TeilnehmerSeminarEinheitViewModel : SeminarEinheitViewModel
{
    public bool Angemeldet { get; set; }
    public bool NurUnterlagen { get; set; }
    public bool AufWarteListe { get; set; }
    public bool VeranstaltungInBetreuungszeitraum { get; set; }
    public bool BuchbarNurUnterlagenGesperrt { get; set; }
    public bool EvaluationAbgegeben { get; set; }
    public List<EvaluationViewModel> EvaluationFragen { get; set; } = new();
}

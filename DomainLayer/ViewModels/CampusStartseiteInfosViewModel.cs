namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>What the start page shows for the learner's current course: counts, next dates and which hints to show.</summary>
public class CampusStartseiteInfosViewModel
{
    public int? AnzahlModule { get; set; }
    public int AnzahlNeueNachrichten { get; set; }
    public List<CampusStartseiteInfosNextTermineViewModel>? NextTermine { get; set; }
    public bool ShowHinweisFinanzamt { get; set; }
    public bool ShowHinweisBetreuungszeitraum { get; set; }
}

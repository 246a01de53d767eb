namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Aktionen;

/// <summary>An action (offer or info event) the learner can sign up for, and whether he has.</summary>
public class AktionViewModel
{
    public int AktionId { get; set; }
    public string? Titel { get; set; }
    public string? Beschreibung { get; set; }
    public bool Angemeldet { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>A contact person of the learner's course, grouped by department (Ressort).</summary>
public class AnsprechpartnerViewModel
{
    public string? Vorname { get; set; }
    public string? Nachname { get; set; }
    public string? Email { get; set; }
    public string? Telefon { get; set; }
    public string? TelLink { get; set; }
    /// <summary>Path of the picture relative to the web API's address.</summary>
    public string? BildPfad { get; set; }
    public string? Profilbeschreibung { get; set; }
    public string? RessortTitel { get; set; }
    public int RessortRanking { get; set; }
    public int Ranking { get; set; }
}

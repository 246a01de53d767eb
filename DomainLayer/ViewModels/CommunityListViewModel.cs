namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A fellow learner in the community list, with what he publishes and his distance from the learner.</summary>
public class CommunityListViewModel
{
    public int? STUDID { get; set; }
    public string? KURSKEY { get; set; }
    public string Vorname { get; set; } = "";
    public string Nachname { get; set; } = "";
    public string? Bild { get; set; }
    public string? Studiengang { get; set; }
    public DateTime? Vertragbeginn { get; set; }
    public string? Profilbeschreibung { get; set; }
    public bool PublishAdresse { get; set; }
    public string? Plz { get; set; }
    public string? Ort { get; set; }
    public string? Land { get; set; }
    public bool PublishEmail { get; set; }
    public string? Email { get; set; }
    public bool PublishTelefon { get; set; }
    public string? Telefon { get; set; }
    /// <summary>Distance in km from the learner's own place.</summary>
    public double Entfernung { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
}

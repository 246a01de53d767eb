namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>The learner's community profile: picture, self-description and what fellow learners may see.</summary>
public class TeilnehmerProfilViewModel
{
    public string? ImagePath { get; set; }
    public string? Profilbeschreibung { get; set; }
    public bool? CommunityFunktionen { get; set; }
    public bool PublishEmail { get; set; }
    public bool PublishTelefon { get; set; }
    public bool PublishAdresse { get; set; }
    public bool? AlumniVisibleOnly { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;

/// <summary>The prerequisites of a student file the applicant uploads, by state: open, uploaded (being checked), checked.</summary>
public class Akte
{
    public List<AktenVoraussetzung> OffeneVoraussetzungen { get; set; } = new();
    public List<AktenVoraussetzung> BearbeiteteVoraussetzungen { get; set; } = new();
    public List<AktenVoraussetzung> AbeschlosseneVoraussetzungen { get; set; } = new();
}

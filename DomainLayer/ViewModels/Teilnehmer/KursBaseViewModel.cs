using lorvirex.AcademyOne.DomainLayer.Core.Enums;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>One course (Kurs) of the learner, with the switches that shape the campus for it.</summary>
public class KursBaseViewModel
{
    public string KursKey { get; set; } = "";
    public string? Studiengang { get; set; }
    public string? StudiengangKey { get; set; }
    public string StudiengangMitKursKey => $"{Studiengang} ({KursKey})";
    public string? Bereich { get; set; }
    public int? BereichId { get; set; }
    /// <summary>"a" applicant (enrolment centre only), "m" and "o" graduates (alumni start until <see cref="IsAlumni"/>), others studying.</summary>
    public string? StatusId { get; set; }
    public CampusRolle Rolle { get; set; }
    public int? TexteVarianteId { get; set; }
    public bool IsHochschule { get; set; }
    public bool IsAlumni { get; set; }
    public bool IsVertragspartner { get; set; }
    public bool IsInUrlaubssemester { get; set; }
    public bool HasAbsolventenStatus { get; set; }
    public bool HasLeistungen { get; set; }
    public bool ModulareDarstellung { get; set; }
    public bool CommunityFunktionen { get; set; }
    public bool UsePruefungsAnmeldung { get; set; }
    public bool UseHochschulstatistik { get; set; }
    public bool UseBetreuungszeitraum { get; set; }
    public bool? UseCampusWithAI { get; set; }
    public string? SearchIndexAI { get; set; }
    public DateTime? BetreungszeitraumStart { get; set; }
    public DateTime? BetreungszeitraumEnde { get; set; }
}

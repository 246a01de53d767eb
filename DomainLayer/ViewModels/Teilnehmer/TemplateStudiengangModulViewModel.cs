namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>A module of the learner's course of study that he can book, with what decides whether he may.</summary>
public class TemplateStudiengangModulViewModel
{
    public Guid? StudiengangModulId { get; set; }
    public Guid ModulId { get; set; }
    public string? ModulTitel { get; set; }
    public int ModulTypId { get; set; }
    public string? ModulTyp { get; set; }
    public double? ECTS { get; set; }
    public decimal? ModulPreis { get; set; }
    public string? Beschreibung { get; set; }
    /// <summary>A note the learner must acknowledge before booking.</summary>
    public string? HinweisBuchung { get; set; }
    public bool NurInternBuchbar { get; set; }
    /// <summary>Why an internal-only module cannot be booked online.</summary>
    public string? BuchungsHinweis { get; set; }
    public bool IsInBookingTimeSpan { get; set; }
    public bool BuchungszeitraumBegonnen { get; set; }
    public double? MindestEcts { get; set; }
    public bool MindestEctsErreicht { get; set; }
    public bool ModulVorraussetzungenErfuellt { get; set; }
    public DateTime? PublishingDate { get; set; }
}

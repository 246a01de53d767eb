using lorvirex.AcademyOne.Models.Core.Enums;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>
/// One record (Leistung) of the learner in a course: an exam, a piece of work to hand in, a web
/// test, a licence or certificate, with its dates, booking, attempts and result.
/// </summary>
public class TeilnehmerLeistung
{
    public int Studid { get; set; }
    public string? KursKey { get; set; }
    public int? ModulLzDetailId { get; set; }
    public int? StudiumLzId { get; set; }
    public Guid ModulId { get; set; }
    public Lernzielform LernzielForm { get; set; }
    public int LernzielformId { get; set; }
    public LeistungsArten? LeistungsArt { get; set; }
    public string? Titel { get; set; }
    public string? Thema { get; set; }
    public string? Typ { get; set; }
    public string? Semester { get; set; }
    public int? Teilnehmer { get; set; }
    public string? VollerName { get; set; }
    /// <summary>Released from (shown as <see cref="Datum"/>).</summary>
    public DateTime? DatumVon { get; set; }
    public string? Datum => DatumVon?.ToString("dd.MM.yyyy");
    public DateTime? ModulStartDatum { get; set; }
    public bool ModulVorausSetzungerfuellt { get; set; }
    public bool EndnotenRelevant { get; set; }

    /// <summary>Issue date, deadline and the dates of a piece of work handed in.</summary>
    public DateTime? LzDatum { get; set; }
    public DateTime? AbgabeFrist { get; set; }
    public DateTime? EingangsDatum { get; set; }
    public DateTime? EinreichungsDatum { get; set; }
    public string? EinreichnugsTyp { get; set; }
    public DateTime? KorrekturDatum { get; set; }
    public LzArbeitsschritt Arbeitsschritt { get; set; }
    /// <summary>1 upload, 2 several uploads, 3 and 4 the online editor.</summary>
    public int? UploadTyp { get; set; }
    public string? EditorUrl { get; set; }
    public bool? HasDocument { get; set; }
    public bool? HasMultiUploadDocument { get; set; }
    public bool? HasAufgabenstellung { get; set; }

    /// <summary>The exam date booked (seminar unit and slot).</summary>
    public bool Buchbar { get; set; }
    public bool Angemeldet { get; set; }
    public int? SeminarTemplateId { get; set; }
    public int? SeminarEinheitId { get; set; }
    public int? WorkShopId { get; set; }
    public SeminarEinheitDetailViewModel? SeminarEinheitDetail { get; set; }
    public DateTime? DatumVeranstaltung { get; set; }
    public bool ShowHinweisBuchung { get; set; }
    public bool? IsOnlinePruefung { get; set; }
    public string? OnlinePruefungLink { get; set; }

    public bool Teilgenommen { get; set; }
    public bool Abgesagt { get; set; }
    public bool Bestanden { get; set; }
    public bool IsBestanden => Bestanden;
    public bool NichtBestanden { get; set; }
    public string? Note { get; set; }
    public decimal? Bewertung { get; set; }
    public decimal? BewertungLetzterVersuch { get; set; }
    public int? Versuch { get; set; }
    /// <summary>The web test last taken.</summary>
    public int? VoterId { get; set; }
    public List<TeilnehmerVersuch> Versuche { get; set; } = new();
    public List<TeilnehmerVersuch> AngetreteneVersucheMitErstVersuch { get; set; } = new();
}

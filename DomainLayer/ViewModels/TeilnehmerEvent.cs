using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;
using lorvirex.AcademyOne.Models.Core.Enums;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>One of the learner's dates: an event unit with his booking and attendance.</summary>
public class TeilnehmerEvent
{
    public int SeminarId { get; set; }
    public int SeminarEinheitId { get; set; }
    public string Titel { get; set; } = "";
    /// <summary>The SeminarFormId of the unit.</summary>
    public int? SeminarTypId { get; set; }
    public SeminarFormen SeminarForm => (SeminarFormen)(SeminarTypId ?? 0);
    public string? Typ { get; set; }
    public bool NurUnterlagen { get; set; }
    public bool Angemeldet { get; set; }
    public bool Teilgenommen { get; set; }
    public bool Abgesagt { get; set; }
    public bool DatumFreigabe { get; set; }
    public bool TerminFreigabe { get; set; }
    public bool AnmeldungNochNichtMoeglich { get; set; }
    public int AnmeldeFristInTagenVorher { get; set; }
    public DateTime? DatumVon { get; set; }
    public DateTime? DatumBis { get; set; }
    /// <summary>The date as the learner reads it, e.g. "14.01.2027 18:00 - 20:00 Uhr".</summary>
    public string Datum { get; set; } = "";
    public bool VeranstaltungHatBegonnen => DatumVon <= DateTime.Now;
    public bool VeranstaltungVorbei => DatumBis < DateTime.Now;
    public int? OrtId { get; set; }
    public SeminarOrtViewModel? SeminarOrt { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienverlauf;

/// <summary>One entry of the learner's study plan (a booklet, seminar, exam …) in its month, with the address a printed booklet goes to.</summary>
public class StudienplanViewModel
{
    public Guid? TeilnehmerModulId { get; set; }
    public DateTime Datum { get; set; }
    /// <summary>The month as the plan shows it, e.g. "Okt 2025".</summary>
    public string? CalcDatum { get; set; }
    public string? LHBezeichnung { get; set; }
    public string? LHBeschreibung { get; set; }
    public string? Lehrform { get; set; }
    public int? SeminarTemplateId { get; set; }
    public int? SeminarEinheitId { get; set; }
    public int? Adr_AID { get; set; }
    public string? AnschriftKurz { get; set; }
    public bool Selected { get; set; }
}

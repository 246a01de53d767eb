/*
 * One module row of the learner's course list, holding its type, semester, dates, grade, points,
 * practical report state and the print dates of its final documents.
 */
namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>One module (Modul) of the learner's course as the module list shows it.</summary>
public class TeilnehmerModulBaseViewModel
{
    public Guid TeilnehmerModulId { get; set; }
    public Guid ModulId { get; set; }
    public string? ModulTitel { get; set; }
    public string? ModulTyp { get; set; }
    public string? ModulTypBadgeCss { get; set; }
    public string? Semester { get; set; }
    public DateTime? ModulStartDatum { get; set; }
    public DateTime? ModulAblaufdatum { get; set; }
    public bool IsZyklischesModul { get; set; }
    /// <summary>
    /// Note holds the grade as a decimal, while SchulNote holds it as text.
    /// </summary>
    public decimal? Note { get; set; }
    public string? SchulNote { get; set; }
    public int? Punkte { get; set; }
    public bool Anerkannt { get; set; }
    /// <summary>Null: the module has no evaluation; true: still open; false: done.</summary>
    public bool? OffeneEvaluation { get; set; }
    /// <summary>
    /// Says whether the module has a practical report; the three fields below hold that report's
    /// state: passed, the date it was handed in and its editor link.
    /// </summary>
    public bool HatPraxisBericht { get; set; }
    public bool PraxisBerichtBestanden { get; set; }
    public DateTime? PraxisBerichtEingereicht { get; set; }
    public string? PraxisBerichtEditorUrl { get; set; }
    public DateTime? PrintLizenz { get; set; }
    public DateTime? PrintZertifikat { get; set; }
    public DateTime? PrintZeugnis { get; set; }
    public string? Abschluss { get; set; }
    public string? AbschlussMann { get; set; }
    public string? AbschlussFrau { get; set; }
}

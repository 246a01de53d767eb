namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;

/// <summary>One unit (date) of an event, with its places, program, lecturers and scripts.</summary>
public class SeminarEinheitViewModel
{
    public int SeminarEinheitId { get; set; }
    public int SeminarTemplateId { get; set; }
    public int SeminarFormId { get; set; }
    public string? SeminarTyp { get; set; }
    public string? Titel { get; set; }
    public string? Beschreibung { get; set; }
    public bool BeschreibungAnzeigen { get; set; }
    public DateTime? DatumVon { get; set; }
    public string? DatumsAngabe { get; set; }
    public string? OrtsAngabe { get; set; }
    /// <summary>The last day to book or to cancel.</summary>
    public DateTime? AblaufDatum { get; set; }
    public int FreiePlaetze { get; set; }
    public bool HasFreiePlaetze { get; set; }
    /// <summary>The free places in percent of all places.</summary>
    public int RestKapazitaet { get; set; }
    public string RestKapazitaetColor => RestKapazitaet > 50 ? "green" : RestKapazitaet > 20 ? "darkorange" : "red";
    public string? ZoomUserId { get; set; }
    public bool ShowUrls { get; set; }
    public List<DozentViewModel> Dozenten { get; set; } = new();
    public List<SeminarEinheitDetailViewModel> SeminarDetails { get; set; } = new();
    public List<SeminarSkripteViewModel> Skripte { get; set; } = new();
}

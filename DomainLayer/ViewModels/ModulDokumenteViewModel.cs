namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A material, podcast or video of a module's document pool; <see cref="Position"/> is where the learner stopped (seconds).</summary>
public class ModulDokumenteViewModel
{
    public int ModulDokumentId { get; set; }
    public string? Titel { get; set; }
    public string? Dateiname { get; set; }
    public string? Url { get; set; }
    public DateTime? FreigabeDatum { get; set; }
    public bool DateiVorhanden { get; set; }
    public string? Dateigroeße { get; set; }
    public byte[]? PdfBytes { get; set; }
    public double? Position { get; set; }
    public string? KursKey { get; set; }
    public int Studid { get; set; }
    public DateTime DatumVon { get; set; }
    public Enums.DocumentType DokumentenTyp { get; set; }
    public bool LoadPdfBytes { get; set; }
    public bool Lernblitz { get; set; }
    public string? LernblitzKey { get; set; }
    public Enums.LernblitzTyp LernBlitzTyp { get; set; }
    /// <summary>Where the learner stopped watching.</summary>
    public TimeSpan? DokumentPosition { get; set; }
    public bool DateiVorhandenMP4 { get; set; }
    public string? VirtualFilePathMP4 { get; set; }
    public long? DateigroeßeMP4 { get; set; }
}

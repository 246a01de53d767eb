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
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;

/// <summary>A prerequisite of a student file with the files uploaded for it.</summary>
public class AktenVoraussetzung
{
    /// <summary>The prerequisite of this student file; uploads are posted to it.</summary>
    public int VoraussetzungId { get; set; }
    public string? Name { get; set; }
    /// <summary>Allowed file patterns separated by "|", e.g. "*.pdf|*.jpg"; null allows all.</summary>
    public string? AllowedExtensions { get; set; }
    /// <summary>The allowed extensions as the upload takes them (".pdf").</summary>
    public List<string>? Extensions => AllowedExtensions?.Split('|').Select(e => e.Replace("*", "")).ToList();
    public List<AktenVoraussetzungUpload> Uploads { get; set; } = new();
}

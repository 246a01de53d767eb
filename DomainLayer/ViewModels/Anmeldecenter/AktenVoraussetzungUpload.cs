namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;

/// <summary>A file uploaded for a prerequisite.</summary>
public class AktenVoraussetzungUpload
{
    public int UploadId { get; set; }
    public string? FileName { get; set; }
    public DateTime? UploadDatum { get; set; }
}

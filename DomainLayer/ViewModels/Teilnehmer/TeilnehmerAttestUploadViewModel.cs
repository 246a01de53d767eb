namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>A file of a medical certificate.</summary>
public class TeilnehmerAttestUploadViewModel
{
    public int? TeilnehmerDokumenteUploadId { get; set; }
    public string? FileName { get; set; }
}

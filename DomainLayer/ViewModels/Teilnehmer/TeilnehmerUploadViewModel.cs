namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>A file handed in for a record: by the learner (UploadTyp 1) or by the corrector (2).</summary>
public class TeilnehmerUploadViewModel
{
    public int? UploadId { get; set; }
    public int Studid { get; set; }
    public string? KursKey { get; set; }
    public int? StudiumLzId { get; set; }
    public int? ModulLzDetailId { get; set; }
    public string? FileName { get; set; }
    /// <summary>Where the file can be fetched; before it is registered, the upload route's answer.</summary>
    public string? FilePath { get; set; }
    public decimal FileSize { get; set; }
    public decimal FileSizeInMb => Math.Round(FileSize / 1024 / 1024, 2);
    public DateTime? UploadDate { get; set; }
    public int UploadTyp { get; set; }
    public bool UploadFailed { get; set; }
}

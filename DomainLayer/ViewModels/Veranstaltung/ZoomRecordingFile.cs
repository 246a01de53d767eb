namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;

/// <summary>A recording of an online meeting.</summary>
public class ZoomRecordingFile
{
    public string? Topic { get; set; }
    public DateTime RecordingStart { get; set; }
    public string? PlayUrl { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;

/// <summary>Asks for the recordings of a meeting account within a time span.</summary>
public class ZoomRecordingRequestViewModel
{
    public string? ZoomUserId { get; set; }
    public DateTime Von { get; set; }
    public DateTime Bis { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>A freed seat of an event the learner waits for; confirmed or declined from the notices.</summary>
public class TeilnehmerWartelisteViewModel : NotificationItemViewModel
{
    public int WartelisteId { get; set; }
    public string? SeminarForm { get; set; }
    public string? SeminarTitel { get; set; }
    public DateTime? SeminarDatumVon { get; set; }
}

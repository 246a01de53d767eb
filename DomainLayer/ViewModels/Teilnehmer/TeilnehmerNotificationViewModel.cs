namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>Which notices are due for the learner, and whether each wants a pop-up.</summary>
public class TeilnehmerNotificationViewModel
{
    public bool ShowHochschulstatistik { get; set; }
    public bool ShowHochschulstatistikPopUp { get; set; }
    public bool ShowBerufserfahrung { get; set; }
    public bool ShowBerufserfahrungPopUp { get; set; }
    public bool ShowSondermeldung { get; set; }
    public bool ShowSondermeldungPopUp { get; set; }
    public List<TeilnehmerWartelisteViewModel> TeilnehmerWartelisteViewModels { get; set; } = new();
}

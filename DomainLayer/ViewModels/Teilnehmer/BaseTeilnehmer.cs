namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>The learner and current course that most web API calls are made for.</summary>
public class BaseTeilnehmer
{
    public BaseTeilnehmer() { }

    public BaseTeilnehmer(CampusTeilnehmerViewModel? teilnehmer)
    {
        Studid = teilnehmer?.Studid ?? 0;
        KursKey = teilnehmer?.CurrentKurs?.KursKey;
    }

    public int Studid { get; set; }
    public virtual string? KursKey { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>The signed-in learner with the courses that the campus can switch between.</summary>
public class CampusTeilnehmerViewModel : BaseTeilnehmer
{
    /// <summary>The key of the current course.</summary>
    public override string? KursKey { get => CurrentKurs?.KursKey; }
    public string? Vorname { get; set; }
    public string? Nachname { get; set; }
    /// <summary>The sign-in token, handed on to the online editor and to uploads.</summary>
    public string? Token { get; set; }
    public List<KursBaseViewModel> Kurse { get; set; } = new();
    public KursBaseViewModel? CurrentKurs { get; set; }
    public bool IsAnmeldecenterOnly { get; set; }
    public bool? HasOffeneAkten { get; set; }
    public bool IsStudidLogin { get; set; }
    public Guid? CurrentTeilnehmerModulId { get; set; }
}

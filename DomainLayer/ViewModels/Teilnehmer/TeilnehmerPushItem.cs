namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>One kind of push message and whether the learner receives it.</summary>
public class TeilnehmerPushItem
{
    public int PushSettingId { get; set; }
    public string? PushName { get; set; }
    public bool TeilnehmerSettingActive { get; set; }
}

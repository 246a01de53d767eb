namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>A notice shown in the layout's notices window.</summary>
public class NotificationItemViewModel
{
    public string? Text { get; set; }
    public string? DeepLink { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>One opening of an offer of the campus (e.g. a database) by the learner in a course, for the institute's statistics.</summary>
public class OCTrackingViewModel
{
    public string KursKey { get; set; } = "";
    public string? Bereich { get; set; }
    public string? Titel { get; set; }
    public string? Url { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;

/// <summary>An answer option: <see cref="Richtig"/> whether it is right, <see cref="IsChecked"/> whether the learner ticked it.</summary>
public class AntwortViewModel
{
    public int AntwortId { get; set; }
    public int? FrageId { get; set; }
    public string? Antwort { get; set; }
    public bool? Richtig { get; set; }
    public bool IsChecked { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>Whether the learner may sign up for an exam: the reasons against it (none means yes).</summary>
public class TeilnehmerValidierungsResultViewModel
{
    public List<string> AblehnungsGründe { get; set; } = new();
}

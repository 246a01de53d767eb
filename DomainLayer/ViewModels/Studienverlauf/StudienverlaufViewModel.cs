namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienverlauf;

/// <summary>The learner's course of study.</summary>
public class StudienverlaufViewModel
{
    public List<StudienplanViewModel> KompletterVerlauf { get; set; } = new();
}

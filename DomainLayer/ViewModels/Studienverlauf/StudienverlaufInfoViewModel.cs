namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienverlauf;

/// <summary>The learner and course a document of the course of study is asked for.</summary>
public class StudienverlaufInfoViewModel
{
    public int STUDID { get; set; }
    public string? KURSKEY { get; set; }
}

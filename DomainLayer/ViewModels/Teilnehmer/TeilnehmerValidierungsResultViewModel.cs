namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>Whether the learner may register for an exam: the reasons against it, if any.</summary>
public class TeilnehmerValidierungsResultViewModel
{
    public List<string> AblehnungsGründe { get; set; } = new();
    /// <summary>The date the last study material was issued; exams before it cannot be chosen.</summary>
    public DateTime? LastVersandDatum { get; set; }
}

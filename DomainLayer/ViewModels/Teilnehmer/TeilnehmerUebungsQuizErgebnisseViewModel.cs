namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>A past quiz of the learner: when, and its result in grade points.</summary>
public class TeilnehmerUebungsQuizErgebnisseViewModel
{
    public DateTime QuizDateTime { get; set; }
    public decimal QuizPunkte { get; set; }
}

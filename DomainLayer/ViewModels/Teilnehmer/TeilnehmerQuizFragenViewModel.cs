using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>The learner's answered questions of a practice catalogue or a quiz, as stored in the history.</summary>
public class TeilnehmerQuizFragenViewModel
{
    public int STUDID { get; set; }
    public string? KURSKEY { get; set; }
    public int? LibraryId { get; set; }
    public int PruefungId { get; set; }
    public int QuizErgebnis { get; set; }
    public List<FragenViewModel> Fragen { get; set; } = new();
}

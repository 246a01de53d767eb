namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>One question of an evaluation with the learner's answer: a rating from 1 to 5, or a text.</summary>
public class EvaluationViewModel
{
    public int Id { get; set; }
    public string? Frage { get; set; }
    public bool IsFreitext { get; set; }
    public int? Bewertung { get; set; }
    public string? Antwort { get; set; }
}

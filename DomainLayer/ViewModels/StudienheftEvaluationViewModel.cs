namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>The evaluation of one study booklet (by its print stage, Druckvorstufe) with its questions.</summary>
public class StudienheftEvaluationViewModel
{
    public string? Druckvorstufe { get; set; }
    public string? Titel { get; set; }
    public List<EvaluationViewModel> EvaluationFragen { get; set; } = new();
}

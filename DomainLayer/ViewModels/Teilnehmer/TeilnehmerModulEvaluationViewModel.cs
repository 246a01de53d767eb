namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>The evaluation of one module: its questions, grouped into wizard steps, with the learner's answers.</summary>
public class TeilnehmerModulEvaluationViewModel
{
    public Guid ModulId { get; set; }
    public List<TeilnehmerModulEvaluationFrageViewModel> Fragen { get; set; } = new();
}

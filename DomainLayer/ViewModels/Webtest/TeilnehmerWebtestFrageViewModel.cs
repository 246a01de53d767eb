namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Webtest;

/// <summary>A question of a web test with its answers to tick.</summary>
public class TeilnehmerWebtestFrageViewModel
{
    public string Frage { get; set; } = "";
    public List<TeilnehmerWebtestAntwortViewModel> Antworten { get; set; } = new();
}

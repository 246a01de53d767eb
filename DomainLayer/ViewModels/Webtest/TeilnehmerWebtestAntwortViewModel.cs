namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Webtest;

/// <summary>An answer of a web test question: whether it is right (MusterAntwortChecked) and whether the learner ticked it.</summary>
public class TeilnehmerWebtestAntwortViewModel
{
    public int AntwortId { get; set; }
    public string? Antwort { get; set; }
    public bool MusterAntwortChecked { get; set; }
    public bool AntwortChecked { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Webtest;

/// <summary>A web test of a record: its questions, the learner's ticks and, once handed in, the result.</summary>
public class TeilnehmerWebtestViewModel
{
    public int? VoterId { get; set; }
    public int STUDID { get; set; }
    public string? KURSKEY { get; set; }
    public int? ModulLZDetailId { get; set; }
    public int? StudiumLZId { get; set; }
    public string? Titel { get; set; }
    /// <summary>A learning flash (Lernblitz) is shown from its own address instead of the questions.</summary>
    public bool Lernblitz { get; set; }
    public string? LernblitzUrl { get; set; }
    public List<TeilnehmerWebtestFrageViewModel>? Fragen { get; set; }
    public int? Punkte { get; set; }
    public int? MaxPunkte { get; set; }
    public bool? Bestanden { get; set; }
}

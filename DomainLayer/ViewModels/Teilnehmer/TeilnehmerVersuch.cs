namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>One attempt at a record, with its grade and the document handed in for it.</summary>
public class TeilnehmerVersuch
{
    public int IdVersuch { get; set; }
    public int Versuch { get; set; }
    public string? Note { get; set; }
    public decimal? Bewertung { get; set; }
    public int? VersuchIdForDocument { get; set; }
}

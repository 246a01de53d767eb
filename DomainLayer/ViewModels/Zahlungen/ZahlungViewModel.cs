namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Zahlungen;

/// <summary>A charge of the learner's course with what has been paid of it and what is still open.</summary>
public class ZahlungViewModel
{
    public int ZahlungID { get; set; }
    /// <summary>Due date, or payment date where the course has no due dates.</summary>
    public DateTime? Datum { get; set; }
    public string? Gebuehrart { get; set; }
    public string? Zahlform { get; set; }
    public decimal? Forderung { get; set; }
    public decimal? Betrag { get; set; }
    public DateTime? Eingang { get; set; }
    public decimal? Offen { get; set; }
    /// <summary>Open and past its due date.</summary>
    public bool FirstAbgelaufen { get; set; }
}

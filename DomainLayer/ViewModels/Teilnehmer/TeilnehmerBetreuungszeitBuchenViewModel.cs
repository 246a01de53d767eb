namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>
/// Booking an extension of the support period (Betreuungszeit): the options are months → price;
/// the chosen option, the new end and the accepted terms go back to the web API.
/// </summary>
public class TeilnehmerBetreuungszeitBuchenViewModel
{
    public string? KursKey { get; set; }
    public bool IsAlumni { get; set; }
    public DateTime BetreuungszeitStart { get; set; }
    public DateTime BetreuungszeitEnde { get; set; }
    public List<KeyValuePair<int, decimal>> VerlaengerungsOptionen { get; set; } = new();
    public KeyValuePair<int, decimal> SelectedOption { get; set; }
    public decimal? Preis { get; set; }
    public DateTime? NeuesBetreuungszeitEnde { get; set; }
    public bool AGBAkzeptiert { get; set; }
    public bool DatenschutzAkzeptiert { get; set; }
}

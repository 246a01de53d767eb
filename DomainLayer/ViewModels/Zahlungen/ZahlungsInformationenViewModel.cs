namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Zahlungen;

/// <summary>Where the learner pays the course's charges to, and how they are listed.</summary>
public class ZahlungsInformationenViewModel
{
    public string? Empfaenger { get; set; }
    public string? IBAN { get; set; }
    public string? BIC { get; set; }
    public bool UseFaelligkeiten { get; set; }
    public bool UsePayPal { get; set; }
}

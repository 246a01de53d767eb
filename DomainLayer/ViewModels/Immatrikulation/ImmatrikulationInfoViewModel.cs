namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Immatrikulation;

/// <summary>Asks for a certificate of enrolment for a semester (its first day), in German or English.</summary>
public class ImmatrikulationInfoViewModel
{
    public int STUDID { get; set; }
    public string? KURSKEY { get; set; }
    public DateTime Semester { get; set; }
    public bool IsEnglisch { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;

/// <summary>An admission route (Zulassungsweg) an applicant can choose, with the other-university answer sent along.</summary>
public class ZulassungswegItem
{
    public int Id { get; set; }
    public string? Bezeichnung { get; set; }
    /// <summary>HTML.</summary>
    public string? Beschreibung { get; set; }
    public bool ImmatrikulationOtherHS { get; set; }
}

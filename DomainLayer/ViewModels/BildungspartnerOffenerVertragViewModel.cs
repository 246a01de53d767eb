namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A contract of a student file between applicant and training company, with who has signed it.</summary>
public class BildungspartnerOffenerVertragViewModel
{
    public int? StudentVoraussetzungenUploadId { get; set; }
    public string? Name { get; set; }
    public string? Beschreibung { get; set; }
    public string? FileName { get; set; }
    /// <summary>Set once the contract is done; the list colours the row by it.</summary>
    public int? StatusId { get; set; }
    public List<VertragsUnterschriftViewModel> Unterschriften { get; set; } = new();
}

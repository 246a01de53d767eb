namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A document a lecturer put up for a module; <see cref="PdfBytes"/> is filled by the details call.</summary>
public class ModulDozentDokumenteViewModel
{
    public int ModulDozentDokumentId { get; set; }
    public string? Titel { get; set; }
    public string? Dateiname { get; set; }
    public bool DateiVorhanden { get; set; }
    public byte[]? PdfBytes { get; set; }
}

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A teaching unit (study booklet) of a module with its file; <see cref="PdfBytes"/> is filled when asked for with <see cref="LoadPdfBytes"/>.</summary>
public class StudiumLhModulViewModel
{
    public string? Druckvorstufe { get; set; }
    public string? Titel { get; set; }
    public DateTime? VerfuegBarAb { get; set; }
    public bool LoadPdfBytes { get; set; }
    public string? Dateiname { get; set; }
    public string? Dateigroeße { get; set; }
    public bool DateiVorhanden { get; set; }
    public string? VirtualFilePath { get; set; }
    public byte[]? PdfBytes { get; set; }
}

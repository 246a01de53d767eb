namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A document of the learner's course; <see cref="PdfBytes"/> is filled when asked for with <see cref="LoadPdfBytes"/>.</summary>
public class DokumenteViewModel
{
    public int DokumentId { get; set; }
    public string? Titel { get; set; }
    public string? Dateiname { get; set; }
    public bool LoadPdfBytes { get; set; }
    public byte[]? PdfBytes { get; set; }
    public long Dateigroeße { get; set; }
    public bool DateiVorhanden { get; set; }
}

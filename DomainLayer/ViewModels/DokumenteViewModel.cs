namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A document of the learner's course; <see cref="PdfBytes"/> is filled when asked for with <see cref="LoadPdfBytes"/>.</summary>
public class DokumenteViewModel
{
    public int DokumentId { get; set; }
    public string? Titel { get; set; }
    public string? Dateiname { get; set; }
    public bool LoadPdfBytes { get; set; }
    public byte[]? PdfBytes { get; set; }
    public long? Dateigroeße { get; set; }
    public bool DateiVorhanden { get; set; }
    /// <summary>1 PDF, 10 video, 11 web-based training, 17 podcast (the document pools).</summary>
    public int DokumentenTyp { get; set; }
    /// <summary>The day from which the document is available.</summary>
    public DateTime Von { get; set; }
    public string? VirtualFilePath { get; set; }
    public bool Lernblitz { get; set; }
    public string? LernblitzKey { get; set; }
    public TimeSpan? DokumentPosition { get; set; }
    public bool DateiVorhandenMP4 { get; set; }
    public string? VirtualFilePathMP4 { get; set; }
    public bool DateiVorhandenMP3 { get; set; }
    public string? VirtualFilePathMP3 { get; set; }
    /// <summary>The name of the kind of document, by which the organisation documents are grouped.</summary>
    public string? DokumentenTypName { get; set; }
}

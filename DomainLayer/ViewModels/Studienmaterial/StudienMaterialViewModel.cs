using lorvirex.AcademyOne.DomainLayer.Core.Enums;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienmaterial;

/// <summary>One item of the media library (video, podcast or document) as it is shown on its own.</summary>
public class StudienMaterialViewModel
{
    public string? Titel { get; set; }
    public DocumentType DokumentenTyp { get; set; }
    public string? VirtualFilePath { get; set; }
    public string? VirtualFilePathMP4 { get; set; }
    public string? VirtualFilePathMP3 { get; set; }
    public byte[]? PdfBytes { get; set; }
}

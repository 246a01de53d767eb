namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>A medical certificate handed in for a booked exam, with its files and the office's decision.</summary>
public class TeilnehmerAttestViewModel
{
    public int Studid { get; set; }
    public string? Kurskey { get; set; }
    /// <summary>The record (its ModulLzDetailId) the certificate is for; the form binds <see cref="ValueAsInt"/>.</summary>
    public string? Value { get; set; }
    public int? ValueAsInt { get; set; }
    public string? Lernzielname { get; set; }
    public DateTime? UploadDatum { get; set; }
    public string? Typ { get; set; }
    public string? Status { get; set; }
    public string? Bemerkung { get; set; }
    /// <summary>Before saving, the upload route's answer for the file.</summary>
    public string? FileName { get; set; }
    public List<TeilnehmerAttestUploadViewModel> Uploads { get; set; } = new();
}

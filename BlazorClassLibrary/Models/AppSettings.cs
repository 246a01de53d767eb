namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Models;

/// <summary>The campus's settings (section "AppSettings"), cascaded to every page.</summary>
public class AppSettings
{
    /// <summary>"IST", "DORBEDEX" or "Studieninstitut".</summary>
    public string Plattform { get; set; } = "";
    public string? BaseUrl { get; set; }
    public string? A1WebApiPath { get; set; }
    public string? OnlineEditorPath { get; set; }
    public bool UseAnmeldecenter { get; set; }
    public bool UseUebungsKataloge { get; set; }
}

using lorvirex.AcademyOne.DomainLayer.Core.Enums;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>A study material sent to the learner (booklet, script, training, video, podcast) with its extra material and where he stopped watching.</summary>
public class TeilnehmerStudienmaterialViewModel
{
    public int LHID { get; set; }
    public int? StudiumDokumentId { get; set; }
    public int Studid { get; set; }
    public string? KursKey { get; set; }
    public string? Titel { get; set; }
    public string? Lehrform { get; set; }
    /// <summary>"l" booklet, "h" script, "b" web-based training, "v" video, "p" podcast.</summary>
    public string? LehrformId { get; set; }
    public DateTime VersandDatum { get; set; }
    public DateTime DatumVon { get; set; }
    public int Ranking { get; set; }
    public DocumentType DokumentenTyp { get; set; }
    public string? Dateiname { get; set; }
    public bool DateiVorhanden { get; set; }
    public long? Dateigroeße { get; set; }
    public string DateigroeßeInMB => InMB(Dateigroeße);
    public string? VirtualFilePath { get; set; }
    public bool LoadPdfBytes { get; set; }
    public byte[]? PdfBytes { get; set; }
    public bool Lernblitz { get; set; }
    public string? LernblitzKey { get; set; }
    public LernblitzTyp LernBlitzTyp { get; set; }
    public TimeSpan? Dauer { get; set; }
    /// <summary>Where the learner stopped watching or listening.</summary>
    public TimeSpan? DokumentPosition { get; set; }
    public double ProzentGesehen => Dauer is { TotalSeconds: > 0 } dauer && DokumentPosition is { } position ? Math.Min(100, position.TotalSeconds * 100 / dauer.TotalSeconds) : 0;
    public bool DateiVorhandenMP4 { get; set; }
    public string? VirtualFilePathMP4 { get; set; }
    /// <summary>The address the MP4 is downloaded from.</summary>
    public string? SourcePathMP4 { get; set; }
    public long? DateigroeßeMP4 { get; set; }
    public string DateigroeßeMP4InMB => InMB(DateigroeßeMP4);
    /// <summary>The MP4's size with the unit that suits it (KB, MB, GB).</summary>
    public string SizeSuffixMP4
    {
        get
        {
            double size = DateigroeßeMP4 ?? 0;
            var unit = 0;
            for (; size >= 1024 && unit < 3; unit++) size /= 1024;
            return $"{size:0.#} {new[] { "Bytes", "KB", "MB", "GB" }[unit]}";
        }
    }
    public bool DateiVorhandenMP3 { get; set; }
    public string? VirtualFilePathMP3 { get; set; }
    public string? VirtualFilePathPoster { get; set; }
    public bool Downloaded { get; set; }
    public bool IsDownloading { get; set; }
    public List<TeilnehmerStudienmaterialViewModel> ZusatzMaterial { get; set; } = new();

    private static string InMB(long? bytes) => $"{(bytes ?? 0) / 1024d / 1024d:0.0} MB";
}

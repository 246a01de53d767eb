namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.News;

/// <summary>A news item as the news list shows it: headline, teaser, picture and, where <see cref="Detail"/>, a detail text.</summary>
public class NewsItemViewModel
{
    public int Id { get; set; }
    public string? BildPfad { get; set; }
    public string? DetailText { get; set; }
    public string? Headline { get; set; }
    public string? TeaserText { get; set; }
    public bool Detail { get; set; }
}

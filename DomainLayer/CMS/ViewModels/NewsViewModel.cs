namespace CMS.Data.ViewModels;

/// <summary>A news item of the content management: special announcement or special/news of a school.</summary>
public class NewsViewModel
{
    public int Id { get; set; }
    public string? Headline { get; set; }
    public string? AnleserNL { get; set; }
}

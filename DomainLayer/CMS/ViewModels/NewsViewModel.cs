namespace CMS.Data.ViewModels;

/// <summary>A news item of the content management: special announcement or special/news of a school.</summary>
public class NewsViewModel
{
    public int Id { get; set; }
    public string? Headline { get; set; }
    public string? AnleserNL { get; set; }
    public string? Bilddatei { get; set; }
    public string? Detail { get; set; }
    public string? Texti { get; set; }
    public bool Detailok { get; set; }
    /// <summary>Course keys, course of study keys or names and areas the item is meant for, separated by ';' or ','; empty for all.</summary>
    public string? Filter { get; set; }
}

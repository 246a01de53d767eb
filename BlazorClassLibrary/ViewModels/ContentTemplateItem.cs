namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;

/// <summary>One part (tab or panel) of a page: its title, icon, count and whether it shows.</summary>
public class ContentTemplateItem
{
    public int Id { get; set; }
    public string? Title { get; set; }
    public string? IconCssClass { get; set; }
    public int? Count { get; set; }
    public bool Visible { get; set; }
}

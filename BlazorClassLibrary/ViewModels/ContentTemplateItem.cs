namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;

/// <summary>One part of a page shown as a tab (wide screens) or a panel (small screens), with its header and count.</summary>
public class ContentTemplateItem
{
    public int Id { get; set; }
    public string Title { get; set; } = "";
    public string? IconCssClass { get; set; }
    public bool Visible { get; set; }
    public bool Disabled { get; set; }
    public int? Count { get; set; }
}

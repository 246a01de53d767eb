namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Texte;

/// <summary>A text of the institute's text store, by key; a variant text belongs to one course variant.</summary>
public class A1TexteViewModel
{
    public string TextKey { get; set; } = "";
    public string? Text { get; set; }
    public int? Variante { get; set; }
    public bool? IsPublic { get; set; }
}

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;

/// <summary>The parts of the community page, as the <see cref="ContentTemplateItem.Id"/> of their tab.</summary>
public enum TemplateContentNames
{
    Ansprechpartner,
    Teilnehmer
}

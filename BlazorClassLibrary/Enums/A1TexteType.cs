namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;

/// <summary>How a text of the text store is shown: Info and Tooltip behind an icon, Hinweis and Warnung as alerts, the others as text.</summary>
public enum A1TexteType
{
    Text,
    Info,
    Tooltip,
    Hinweis,
    Warnung,
    HilfeGruen,
    Legende,
    Markdown,
    Blazor,
    Campus,
    ContentC,
    Startseite,
    Studienverlauf,
    Studium,
    TeilnehmerCampus,
    TeilnehmerModule,
    LandingpageTeilnehmerBuchbareTermine,
    HilfeGruen3
}

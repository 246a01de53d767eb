using Telerik.Blazor.Services;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Localization;

/// <summary>The German texts of the campus's Telerik forms; a key without a text shows the key itself.</summary>
public class TelerikLocalizer : ITelerikStringLocalizer
{
    private static readonly Dictionary<string, string> texte = new()
    {
        ["Form_Username"] = "Benutzername",
        ["Form_Username_Hint"] = "Dein Benutzername oder Deine E-Mail-Adresse",
        ["Form_Password"] = "Passwort",
    };

    public string this[string name] => texte.TryGetValue(name, out var text) ? text : name;
}

/*
 * Renders a fixed German welcome notice for graduates inside a container div, followed by a Profil
 * child component whose AlumniStart parameter is set to true. All output is static, so each render
 * produces the same frame sequence.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;

namespace A1TeilnehmerLibrary.Shared;

public class AlumniStart : ComponentBase
{
    /// <summary>
    /// Added as raw markup rather than text, so its HTML tags render as elements instead of being
    /// escaped.
    /// </summary>
    private const string WelcomeMarkup =
        "<div class=\"alert alert-info\"><p>\r\n" +
        "            Herzlich willkommen im Alumni-Campus des NOVA!<br>\r\n" +
        "            Du hast erfolgreich Dein Fernstudium am NOVA absolviert. Jetzt möchten wir Dich herzlich einladen, mit uns in Kontakt zu bleiben.<br></p>\r\n\r\n" +
        "        <p>\r\n" +
        "            Tritt dem Alumni-Campus des NOVA bei und nutze viele Vorteile:<br></p>\r\n\r\n" +
        "        <p>\r\n" +
        "            Du bleibst in Kontakt mit Deinen Dozent:innen, Deinen Kommiliton:innen und mit anderen Studierenden und Absolvent:innen des NOVA.<br>\r\n" +
        "            Dir stehen weiterhin uneingeschränkt Deine Studienmaterialien zur Verfügung.<br>\r\n" +
        "            Wir informieren Dich über Webinare und einige Veranstaltungen, die teilweise sonst nur unseren Studierenden vorbehalten sind, die Du als Absolvent:in ebenfalls besuchen kannst.<br>\r\n" +
        "            Werde Teil unseres Netzwerkes<br></p>\r\n\r\n" +
        "        <p>\r\n" +
        "            Wir freuen uns auf Dich!\r\n" +
        "        </p></div>\r\n\r\n    ";

    /// <summary>
    /// Blazor diffs frames by these literal sequence numbers, so each must stay unique and in
    /// source order within this method.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container");
        builder.AddMarkupContent(2, WelcomeMarkup);

        builder.OpenComponent<Profil>(3);
        // The parameter name string must match a parameter declared on Profil; TypeCheck pins the
        // value's type to bool at compile time.
        builder.AddComponentParameter(4, "AlumniStart", RuntimeHelpers.TypeCheck<bool>(true));
        builder.CloseComponent();

        // Closes the container div, which must pair with its OpenElement call.
        builder.CloseElement();
    }
}

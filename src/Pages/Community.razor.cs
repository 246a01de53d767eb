/*
 * Backs the community page, reached bare or with one route segment bound to View.
 */
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Pages;

[Route("/community")]
[Route("/community/{View}")]
public partial class Community : TeilnehmerBasePage
{
    [Parameter]
    public String? View { get; set; }
}

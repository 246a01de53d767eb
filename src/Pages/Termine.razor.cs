/*
 * Binds segments of the page's three route templates to View or the optional integer
 * SeminarEinheitId.
 */
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Pages;

[Route("/termine")]
[Route("/termine/{View}")]
[Route("/veranstaltungen/{SeminarEinheitId:int?}")]
public partial class Termine : TeilnehmerBasePage
{
    [Parameter] public int? SeminarEinheitId { get; set; }
    [Parameter] public string? View { get; set; }
}

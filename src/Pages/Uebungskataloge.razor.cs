using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Pages;

[Route("/ueben")]
public partial class Uebungskataloge : TeilnehmerBasePage
{

}

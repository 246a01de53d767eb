using A1TeilnehmerLibrary.Classes;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Pages;

[Route("/zahlungsverlauf")]
public partial class Zahlungsverlauf : TeilnehmerBasePage
{

}

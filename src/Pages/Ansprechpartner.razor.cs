using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Pages;

[Route("/ansprechpartner")]
public partial class Ansprechpartner : TeilnehmerBasePage
{
}

using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using System.Net.Http;
using System.Net.Http.Headers;
using Telerik.Blazor.Components;


namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerListe
    {

    }
}

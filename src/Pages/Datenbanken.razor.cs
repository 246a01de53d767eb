/*
 * Backs the /datenbanken page and records a tracking entry for each database click.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Pages;

[Route("/datenbanken")]
public partial class Datenbanken : TeilnehmerBasePage
{
    [Inject]
    private ITeilnehmerHttpClient teilnehmerHttpClient { get; set; }

    [Inject]
    private CMS.Data.HttpClients.CMSHttpClient cmsHttpClient { get; set; }

    public string Headline { get; set; } = "Datenbanken";
    private Boolean IsLoading { get; set; } = false;
    public List<string>? A1TexteKeysRequired { get; set; }



    private void DatenbankClicked(OCTrackingViewModel oCTracking)
    {
        // Task.Run starts the tracking call without awaiting it, so the click handler returns at
        // once.
        Task.Run(async () =>
        {
            // Stamps the current course key onto the passed model before it is sent.
            oCTracking.KursKey = this.CampusTeilnehmer!.KursKey!;
            await this.teilnehmerHttpClient.InsertOCTracking(oCTracking);
        });
    }
}

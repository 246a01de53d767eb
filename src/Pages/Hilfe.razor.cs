/*
 * Backs the /hilfe page, which is only shown on the IST platform; other platforms are redirected
 * to the root. For IST it picks a tutorial video and a poster image from the course role and area
 * id. Each picked path is resolved against the configured base URL.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Pages;

[Route("/hilfe")]
public partial class Hilfe : TeilnehmerBasePage
{
    [Inject]
    private NavigationManager? navi { get; set; }
    [Inject]
    private FontAwesomeIconClasses fontawesome { get; set; }

    private String? VideoUrl { get; set; }
    private String? PosterUrl { get; set; }

    protected override void OnInitialized()
    {
        // Compares the setting with the enum member's name as a string.
        if (AppSettings?.Plattform != Plattform.IST.ToString())
        {
            this.navi?.NavigateTo("/", forceLoad: false);
            // Returns so that no URLs are set up after the redirect.
            return;
        }

        this.VideoUrl = A1Settings != null && A1Settings.ChangelogPlattformId == 1 && CampusTeilnehmer?.CurrentKurs?.Rolle == CampusRolle.Leads
            ? new Uri(new Uri(AppSettings?.BaseUrl ?? ""), "/videos/Tutorials/OnlineCampus/Werbevideo_Lehrmethoden_2020_klein.mp4").ToString()
                : A1Settings != null && A1Settings.ChangelogPlattformId == 1 && CampusTeilnehmer?.CurrentKurs?.BereichId == 9
            ? new Uri(new Uri(AppSettings?.BaseUrl ?? ""), "/videos/Tutorials/OnlineCampus/HS/OC_Tutorial_Hochschule_2024.mp4").ToString()
                : A1Settings != null && A1Settings.ChangelogPlattformId == 1 && CampusTeilnehmer?.CurrentKurs?.BereichId != 9
            ? new Uri(new Uri(AppSettings?.BaseUrl ?? ""), "/videos/Tutorials/OnlineCampus/IST/OC_Tutorial_Studieninstitut.mp4").ToString()
            : "";


        // There is no Leads branch here, so a Leads participant gets the Leads video but a poster
        // chosen by area id.
        this.PosterUrl = A1Settings != null && A1Settings.ChangelogPlattformId == 1 && CampusTeilnehmer?.CurrentKurs?.BereichId == 9
            ? new Uri(new Uri(AppSettings?.BaseUrl ?? ""), "/videos/Tutorials/OnlineCampus/HS/OC_Tutorial_Hochschule_2024.jpg").ToString()
                : A1Settings != null && A1Settings.ChangelogPlattformId == 1 && CampusTeilnehmer?.CurrentKurs?.BereichId != 9
            ? new Uri(new Uri(AppSettings?.BaseUrl ?? ""), "/videos/Tutorials/OnlineCampus/IST/OC_Tutorial_Studieninstitut.png").ToString()
            : "";

    }
}

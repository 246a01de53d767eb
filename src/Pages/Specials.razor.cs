/*
 * Page at /specials and /news that loads CMS news for the participant's platform and course and
 * shows them in the shared Specials component. OnInitializedAsync sets the headline and the
 * IsHochschule flag, then awaits LoadSpecials, which fetches entries for a school key chosen by
 * platform and course status, drops filtered entries that match none of the course's keys, and
 * maps the rest to NewsItemViewModel. Until that finishes, IsLoading keeps a one-column skeleton
 * on screen.
 */
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using CMS.Data.HttpClients;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.News;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace A1TeilnehmerLibrary.Pages;

[Microsoft.AspNetCore.Components.Route("/specials")]
[Microsoft.AspNetCore.Components.Route("/news")]
public class Specials : TeilnehmerBasePage
{
    [Inject] private ITeilnehmerHttpClient teilnehmerHttpClient { get; set; }
    [Inject] private CMSHttpClient cmsHttpClient { get; set; }
    /// <summary>
    /// Starts true so the first render, which happens while OnInitializedAsync is still awaiting,
    /// shows the skeleton instead of an empty list.
    /// </summary>
    private bool IsLoading { get; set; } = true;
    private bool IsHochschule{ get; set; }
    /// <summary>
    /// Starts empty and stays empty if the CMS request fails, so the list component then receives
    /// no entries.
    /// </summary>
    public List<NewsItemViewModel> News { get; set; } = new List<NewsItemViewModel>();
    public string Headline { get; set; } = "Specials";
    public List<string> A1TexteKeysRequired { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h3");
        builder.AddContent(1, Headline);
        builder.CloseElement();

        builder.OpenComponent<A1InfoText>(3);
        builder.AddComponentParameter(4, "TextKey", "TeilnehmerCampus_News_Text");
        builder.AddComponentParameter(5, "TextType", (A1TexteType?)A1TexteType.Text);
        builder.AddComponentParameter(6, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
        builder.CloseComponent();

        if (IsLoading)
        {
            builder.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.GridSkeleton>(7);
            builder.AddComponentParameter(8, "ColumnsCount", 1);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<A1TeilnehmerLibrary.Shared.Specials>(9);
            builder.AddComponentParameter(10, "News", News);
            builder.AddComponentParameter(11, "IsHochschule", IsHochschule);
            builder.AddComponentParameter(12, "Plattform", AppSettings?.Plattform);
            builder.CloseComponent();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // DORBEDEX shows the headline "News"; every other platform keeps "Specials".
        if (AppSettings?.Plattform == "DORBEDEX")
        {
            Headline = "News";
        }

        // True for a Hochschule course, or on the IST platform when BereichId is 9; a missing
        // BereichId counts as 0 and does not match.
        IsHochschule = CampusTeilnehmer.CurrentKurs.IsHochschule || (AppSettings?.Plattform=="IST" && CampusTeilnehmer.CurrentKurs.BereichId.GetValueOrDefault() == 9);
        await LoadSpecials();
        IsLoading = false;
    }

    private async Task LoadSpecials()
    {
        HttpResponseMessage response;
        List<CMS.Data.ViewModels.NewsViewModel> newsviewmodels;

        // Picks the CMS school key: IST course status other than "m" or "o" gets IST, alumni get
        // ISTAlm, DORBEDEX its own key, anything else 0. The first IST arm is checked first and
        // wins when both apply.
        var oCSchuleKey = AppSettings?.Plattform switch
        {
            "IST" when CampusTeilnehmer.CurrentKurs.StatusId != "m" && CampusTeilnehmer.CurrentKurs.StatusId != "o"
                => CMS.Data.SytemKeyClasses.SchuleCMSKey.IST,
            "IST" when (CampusTeilnehmer.CurrentKurs.IsAlumni) && 
                       (CampusTeilnehmer.CurrentKurs.StatusId != "m" || CampusTeilnehmer.CurrentKurs.StatusId != "o") 
                => CMS.Data.SytemKeyClasses.SchuleCMSKey.ISTAlm,
            "DORBEDEX" => CMS.Data.SytemKeyClasses.SchuleCMSKey.DORBEDEX,
            _ => 0
        };
        (response, newsviewmodels) = await cmsHttpClient.GetOCSpecials(oCSchuleKey);

        // On a failed status code News is left as it was.
        if (response.IsSuccessStatusCode)
        {
            // Only entries with a non-empty Filter are tested; entries without one are never
            // removed and so reach every participant.
            var filteredNewsViewModels = newsviewmodels
                    .Where(s => (s.Filter ?? "") != "")
                    .ToList()
            ;
            // Iterates the separate filtered list, so removing from newsviewmodels inside the loop
            // does not disturb the enumeration.
            foreach (var nm in filteredNewsViewModels)
            {
                // Splits on ';' and ',', then lower-cases and trims each item; for example 'ABC1;
                // xyz' gives 'abc1' and 'xyz'.
                var filterItems = nm.Filter.Split(";,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                                    .ToList()
                                    .ConvertAll(f => f.ToLower().Trim())
                ;
                var add = false;
                // An entry is kept when any item equals the KursKey, the KursKey without its last
                // character, the StudiengangKey or the Studiengang, or contains the Bereich text;
                // with KursKey 'ABC12' the item 'abc1' matches through the shortened key. Once add
                // is true, || skips the remaining comparisons, and the Length > 0 check keeps
                // Substring from receiving -1.
                foreach (var fm in filterItems)
                    add = add || fm == CampusTeilnehmer?.CurrentKurs?.KursKey?.ToLower() ||
                              (
                                  CampusTeilnehmer?.CurrentKurs?.KursKey?.Length > 0 &&
                                  fm == CampusTeilnehmer?.CurrentKurs?.KursKey?.ToLower().Substring(
                                      0, (CampusTeilnehmer?.CurrentKurs?.KursKey?.ToLower().Length ?? 0) - 1
                                  )
                              ) ||
                              fm == CampusTeilnehmer?.CurrentKurs?.StudiengangKey?.ToLower() ||
                              fm.Contains(CampusTeilnehmer?.CurrentKurs?.Bereich?.ToLower() ?? "") ||
                              fm == CampusTeilnehmer?.CurrentKurs?.Studiengang?.ToLower()
                    ;
                if (!add)
                    newsviewmodels.Remove(nm);
            }
    
            // Maps the remaining CMS entries field by field, keeping their order.
            News = newsviewmodels.Select(a => 
                new NewsItemViewModel 
                { 
                    Id = a.Id, 
                    BildPfad = a.Bilddatei,
                    DetailText = a.Detail,
                    Headline = a.Headline,
                    TeaserText = a.Texti,
                    Detail = a.Detailok

            }).ToList();
        }
    }

}

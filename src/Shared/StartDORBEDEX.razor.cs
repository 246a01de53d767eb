using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// Home page tiles of the DORBEDEX platform: as on the other platforms, with the next dates in
    /// the Termine tile above the small breakpoint and the news under "News".
    /// </summary>
    public partial class StartDORBEDEX : TeilnehmerBasePage
    {
        [Parameter]
        [EditorRequired]
        public CampusStartseiteInfosViewModel StartseiteInfos { get; set; } = new();

        /// <summary>Index 0 is always the empty placeholder slide.</summary>
        public List<CampusStartseiteInfosNextTermineViewModel> CarouselData { get; set; } = new();

        private bool IsSmallDown { get; set; }

        protected override Task OnParametersSetAsync()
        {
            CarouselData = new List<CampusStartseiteInfosNextTermineViewModel>
            {
                new CampusStartseiteInfosNextTermineViewModel(),
            };

            if (StartseiteInfos?.NextTermine != null)
            {
                CarouselData.AddRange(StartseiteInfos.NextTermine);
            }
            return base.OnParametersSetAsync();
        }

        async Task OnDownloadsClick()
            => await documentService.LoadDownloadsView();
    }
}

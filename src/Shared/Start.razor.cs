/*
 * Code-behind for a participant start page that rebuilds its carousel from the start-page info
 * parameter on every parameter set and hands the downloads and healthy-habits clicks to
 * documentService.
 */
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using A1TeilnehmerLibrary.Classes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;
using Microsoft.Extensions.Caching.Memory;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class Start : TeilnehmerBasePage
    {
        [Parameter]
        [EditorRequired]
        public CampusStartseiteInfosViewModel StartseiteInfos { get; set; } = new();
        [Parameter]
        public bool ShowSpecials { get; set; } = false;
        public List<CampusStartseiteInfosNextTermineViewModel> CarouselData { get; set; } = new();
        private bool IsSmallDown { get; set; }

        protected override Task OnParametersSetAsync()
        {
            // A new list on each parameter set keeps repeated sets from piling up entries; it
            // always starts with one blank item, so two upcoming appointments give three carousel
            // items.
            CarouselData = new List<CampusStartseiteInfosNextTermineViewModel>
            {
                new CampusStartseiteInfosNextTermineViewModel(),
            };

            // If the info object or its appointment list is null, the carousel keeps only the
            // blank item.
            if (StartseiteInfos?.NextTermine != null)
            {
                CarouselData.AddRange(StartseiteInfos.NextTermine);
            }
            // Returning the base task keeps the base page's parameter handling in the chain.
            return base.OnParametersSetAsync();
        }

        async Task OnDownloadsClick()
            => await documentService.LoadDownloadsView();

        async Task OnHealthyHabitsClicked()
            => await documentService.OpenUri(new Uri("https://healthyhabits.example"), false);
    }
}

/*
 * Keeps a parent-supplied list of news items and tracks which item was clicked, so a detail view
 * can be shown for it; clicking sets the detail flag and the selection, then re-renders.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class NewsListe : Classes.TeilnehmerComponentBaseClass
    {
        public bool ShowNewsDetail { get; set; } = false;
        public bool isMediumUp { get; set; }
        public bool isMediumDown { get; set; }
        public bool isSmallDown { get; set; }
        public bool isExtraSmall { get; set; }
        public bool IsExtraExtraLarge { get; set; }

        /// <summary>
        /// Sets the flag before the selection, then queues a re-render through the component's
        /// dispatcher so markup bound to both values updates together.
        /// </summary>
        private async Task OnClickNews(lorvirex.AcademyOne.DomainLayer.Core.ViewModels.News.NewsItemViewModel selectedNews)
        {
            ShowNewsDetail = true;
            SelectedNews = selectedNews;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Defaults to an empty list, so the list is not null when a parent omits it.
        /// </summary>
        [Parameter]
        public List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.News.NewsItemViewModel> News { get; set; } = new List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.News.NewsItemViewModel>();

        [Parameter]
        public string BasePath { get; set; } = "https://www.newsportal.example/filemanager";

        [Parameter]
        public int Columns { get; set; } = 1;

        /// <summary>
        /// Starts as an empty view model, so it is not null before any click.
        /// </summary>
        public lorvirex.AcademyOne.DomainLayer.Core.ViewModels.News.NewsItemViewModel SelectedNews { get; set; } = new lorvirex.AcademyOne.DomainLayer.Core.ViewModels.News.NewsItemViewModel();
    }
}

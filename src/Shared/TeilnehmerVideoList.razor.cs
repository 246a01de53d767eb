/*
 * Loads a module's video documents for the current participant and shows them in the shared
 * VideoList component with tracking turned on. On initialization, if ModulId is set, the documents
 * are fetched and sorted by title. Play events and position changes from the player go to the
 * service on background tasks that are not awaited, so the handlers return at once.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Modul;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using A1TeilnehmerLibrary.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerVideoList : TeilnehmerComponentBaseClass
    {
        [Parameter, EditorRequired]
        public Guid? ModulId { get; set; }

        /// <summary>
        /// Passed through unchanged to VideoList; this component does not compute it.
        /// </summary>
        [Parameter]
        public int? CountOnlineVorlesungen { get; set; }

        /// <summary>
        /// Videos
        /// </summary>
        private List<ModulDokumenteViewModel> onlineVorlesungen { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<VideoList>(0);
            builder.AddComponentParameter(1, "BaseUrl", AppSettings?.BaseUrl);
            builder.AddComponentParameter(2, "CountOnlineVorlesungen", CountOnlineVorlesungen);
            builder.AddComponentParameter(3, "DefaultPosterPath", DefaultPosterPath);
            builder.AddComponentParameter(4, "DokumentPositionChanged", EventCallback.Factory.Create<ModulDokumenteViewModel>(this, VideoPositionChanged));
            builder.AddComponentParameter(5, "OnlineVorlesungen", onlineVorlesungen);
            builder.AddComponentParameter(6, "Rolle", campusRolle);
            builder.AddComponentParameter(7, "Settings", A1Settings);
            builder.AddComponentParameter(8, "TrackingEnabled", true);
            builder.AddComponentParameter(9, "VideoStarted", EventCallback.Factory.Create<ModulDokumenteViewModel>(this, VideoStartedHandler));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Without a ModulId nothing is fetched, and VideoList receives a null list.
            if (ModulId.HasValue)
            {
                var response = await teilnehmerService.GetTeilnehmerModulDokumente(baseTeilnehmer, ModulId.Value, 10);
                // Results are sorted ascending by Titel; on failure onlineVorlesungen stays null
                // and an alert is shown.
                if (response.Item1.IsSuccessStatusCode && response.Item2 != null)
                    onlineVorlesungen = response.Item2.OrderBy(v => v.Titel).ToList();
                else
                    Dialogs?.AlertAsync(ServiceErrorMessage, "Fehler");
            }
        }

        /// <summary>
        /// Event Handler für OnPlay im Video-Player
        /// </summary>
        /// <param name="modulDokument"></param>
        private void VideoStartedHandler(ModulDokumenteViewModel modulDokument)
        {
            // The task is discarded, so the player event completes immediately and the tracking
            // call's result is never examined here.
            _ = Task.Run(async () =>
            {
                await teilnehmerService.InsertOCTracking(modulDokument);
            });
        }

        /// <summary>
        /// Event Handler für OnPause oder OnEnded im Video-Player
        /// </summary>
        /// <param name="modulDokument"></param>
        private void VideoPositionChanged(ModulDokumenteViewModel modulDokument)
        {
            // Same pattern for pause or end, so the saved position is sent without delaying the
            // UI.
            _ = Task.Run(async () =>
            {
                await teilnehmerService.SetModulDokumentPosition(modulDokument);
            });
        }
    }
}

/*
 * Lists the learning units of one module for a participant, building its markup by hand in
 * BuildRenderTree instead of in Razor markup. On init it loads the units for ModulId, then fetches
 * file details at the same time for every unit already available. The list reports clicks, detail
 * requests and rating requests back through callbacks. Rating runs in order: ShowRatingControl
 * fills EvaluationViewModel and opens the modal window, the Evaluation component returns answers,
 * and OnSaveStudienheftEvaluationHandler saves them, closes the window and shows a thank-you
 * notification.
 */
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.Models.Core.Settings;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Evaluation;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Modul;
using A1TeilnehmerLibrary.Classes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerLehreinheiten : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// If this is null, OnInitializedAsync loads nothing and isLoading stays at its initial
        /// true.
        /// </summary>
        [Parameter, EditorRequired] public Guid? ModulId { get; set; }

        private TelerikNotification NotificationReference { get; set; }
        private List<StudiumLhModulViewModel> ModulLehreinheiten { get; set; }
        /// <summary>
        /// Only written by the media query callback: true while the ExtraLarge breakpoint matches.
        /// </summary>
        private bool isExtraLarge { get; set; }
        private bool showEvaluationsWindow { get; set; }
        /// <summary>
        /// Shared between ShowRatingControl, which sets it, the window content, and the save
        /// handler, which sends it back.
        /// </summary>
        private StudienheftEvaluationViewModel EvaluationViewModel { get; set; }
        private StudiumLhModulViewModel selectedLehreinheit { get; set; }
        private bool isLoading { get; set; } = true;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers must stay constant for each source position, because the renderer
            // diffs render trees by them.
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", WindowBreakPoints.ExtraLarge);
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isExtraLarge = matches));
            builder.CloseComponent();

            builder.OpenComponent<TelerikNotification>(3);
            builder.AddComponentParameter(4, "HorizontalPosition", NotificationHorizontalPosition.Center);
            builder.AddComponentParameter(5, "VerticalPosition", NotificationVerticalPosition.Top);
            // The reference is assigned only after the component has rendered, so later calls use
            // NotificationReference?.Show.
            builder.AddComponentReferenceCapture(6, value => NotificationReference = (TelerikNotification)value);
            builder.CloseComponent();

            builder.OpenComponent<LehreinheitListe>(7);
            builder.AddComponentParameter(8, "CampusRolle", campusRolle);
            // Null until the load in OnInitializedAsync succeeds.
            builder.AddComponentParameter(9, "ModulLehreinheiten", ModulLehreinheiten);
            builder.AddComponentParameter(10, "Settings", A1Settings);
            builder.AddComponentParameter(11, "UseSearchBox", false);
            builder.AddComponentParameter(12, "GetDokumentDetails", EventCallback.Factory.Create<StudiumLhModulViewModel>(this, GetDokumentDetails));
            builder.AddComponentParameter(13, "BaseUrl", AppSettings?.BaseUrl);
            builder.AddComponentParameter(14, "OnStudienmaterialClicked", EventCallback.Factory.Create<StudiumLhModulViewModel>(this, OnStudienmaterialClickedHandler));
            builder.AddComponentParameter(15, "ShowRatingControl", EventCallback.Factory.Create<StudiumLhModulViewModel>(this, ShowRatingControl));
            builder.CloseComponent();

            builder.OpenComponent<TelerikWindow>(16);
            builder.AddComponentParameter(17, "State", WindowState.Maximized);
            builder.AddComponentParameter(18, "Modal", true);
            builder.AddComponentParameter(19, "CloseOnOverlayClick", true);
            builder.AddComponentParameter(20, "ThemeColor", "primary");
            builder.AddComponentParameter(21, "MaxHeight", "100%");
            builder.AddComponentParameter(22, "Visible", showEvaluationsWindow);
            // Together with Visible this forms a two-way binding, so closing by overlay click or
            // the Close action resets showEvaluationsWindow.
            builder.AddComponentParameter(23, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => showEvaluationsWindow = value));
            // RenderFragment parameters are passed as attributes. For Titel "Statistik" the title
            // reads: Evaluation Studienheft "Statistik".
            builder.AddAttribute(24, "WindowTitle", (RenderFragment)(title =>
            {
                title.OpenElement(25, "span");
                title.AddAttribute(26, "class", "k-text-ellipsis");
                title.AddContent(27, "Evaluation Studienheft \"");
                title.AddContent(28, EvaluationViewModel?.Titel);
                title.AddContent(29, "\"");
                title.CloseElement();
            }));
            builder.AddAttribute(30, "WindowActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<WindowAction>(31);
                actions.AddComponentParameter(32, "Name", "Close");
                actions.AddComponentParameter(33, "Title", "Schliessen");
                actions.CloseComponent();
            }));
            builder.AddAttribute(34, "WindowContent", (RenderFragment)(content =>
            {
                content.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Evaluation.Evaluation>(35);
                // Null until ShowRatingControl has loaded a questionnaire.
                content.AddComponentParameter(36, "EvaluationList", EvaluationViewModel?.EvaluationFragen);
                content.AddComponentParameter(37, "OnSaveEvaluation", EventCallback.Factory.Create<List<EvaluationViewModel>>(this, OnSaveStudienheftEvaluationHandler));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            if (ModulId.HasValue)
            {
                isLoading = true;
                (var response, var result) = await teilnehmerService.GetTeilnehmerModulLehreinheitenAsync(baseTeilnehmer, (Guid)ModulId);
                if (response.IsSuccessStatusCode)
                {
                    ModulLehreinheiten = result;
                    var tasks = new List<Task>();
                    // Only units available now get details. VerfuegBarAb is compared with midnight
                    // today, so a unit dated today at 08:00 counts as later and is skipped. The
                    // requests run at the same time and Task.WhenAll waits for all of them.
                    ModulLehreinheiten?.ForEach(item =>
                    {
                        if (item.VerfuegBarAb <= DateTime.Today)
                            tasks.Add(GetDokumentDetails(item));
                    });
                    await Task.WhenAll(tasks);
                }
                // Reset whether or not the request succeeded. A failed request leaves
                // ModulLehreinheiten null.
                isLoading = false;
            }
        }

        private void OnStudienmaterialClickedHandler(StudiumLhModulViewModel studiumLhModul)
        {
            // The tracking call runs in the background and is not awaited, so the click handler
            // returns at once and its outcome never reaches the UI.
            _ = Task.Run(async () =>
            {
                await teilnehmerService.InsertOCTracking(studiumLhModul, CampusTeilnehmer.KursKey);
            });
        }

        /// <summary>
        /// Used both at init and as the list's callback. It changes the given item in place, so the
        /// list shows the new values on its next render. When the call fails or returns null, the
        /// item is left unchanged.
        /// </summary>
        private async Task GetDokumentDetails(StudiumLhModulViewModel dok)
        {
            (var setResponse, var result) = await teilnehmerService.GetDokumentDetailsAsync(dok.Druckvorstufe, dok.LoadPdfBytes);
            if (setResponse.IsSuccessStatusCode && result != null)
            {
                dok.Dateiname = result.Dateiname;
                dok.Dateigroeße = result.Dateigroeße;
                dok.DateiVorhanden = result.DateiVorhanden;
                dok.VirtualFilePath = result.VirtualFilePath;
                dok.PdfBytes = result.PdfBytes;
            }
        }

        private async Task ShowRatingControl(StudiumLhModulViewModel teilnehmerStudenmaterial)
        {
            (var response, var evaluationFragen) = await teilnehmerService.GetStudienheftEvaluation(baseTeilnehmer, teilnehmerStudenmaterial.Druckvorstufe);
            if (response.IsSuccessStatusCode && evaluationFragen != null)
            {
                // HTTP 208 AlreadyReported is a 2xx code, so IsSuccessStatusCode is true. It is
                // checked inside the success branch to mean the booklet was already rated. Even
                // then, a non-null result is still needed to reach this check.
                if (response.StatusCode == System.Net.HttpStatusCode.AlreadyReported)
                {
                    NotificationReference?.Show(new NotificationModel
                    {
                        Icon = SvgIcon.Star,
                        Text = "Du hast dieses Studienheft bereits bewertet.",
                        ThemeColor = "primary",
                    });
                }
                else
                {
                    EvaluationViewModel = evaluationFragen;
                    showEvaluationsWindow = true;
                }
            }
            else
            {
                // Covers any non-success status and any success with a null questionnaire.
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
        }

        private async Task OnSaveStudienheftEvaluationHandler(List<EvaluationViewModel> evaluationItems)
        {
            // Requires EvaluationViewModel to have been set by ShowRatingControl. The answered
            // items replace the loaded questions before the whole model is sent.
            EvaluationViewModel.EvaluationFragen = evaluationItems;
            var response = await teilnehmerService.SaveStudienheftEvaluation(EvaluationViewModel, CampusTeilnehmer.KursKey);
            if (!response.IsSuccessStatusCode)
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                // On failure the window stays open with the answers entered, and no thank-you is
                // shown.
                return;
            }
            showEvaluationsWindow = false;
            NotificationReference?.Show(new NotificationModel
            {
                Icon = SvgIcon.Star,
                Text = "Vielen Dank",
                ThemeColor = "success",
            });
        }
    }
}

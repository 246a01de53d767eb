/*
 * Page for rating a study booklet identified by the Druckvorstufe route value. On initialization
 * it requests the booklet's evaluation for the current participant, and a grid skeleton is shown
 * until that finishes. It then renders either an invalid-link message, an already-rated notice or
 * the evaluation form. Saving sends the edited answers back with the current course key.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;
using Telerik.DataSource;
using System.Net.Http.Json;
using System.Net.Http;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Models;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using System.Net;
using CMS.Data.HttpClients;
using EvaluationComponent = lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Evaluation.Evaluation;
using GridSkeletonComponent = lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.GridSkeleton;

namespace A1TeilnehmerLibrary.Pages
{
	[Route("/evaluation/studienheft/{Druckvorstufe}")]
	public class LehreinheitEvaluation : TeilnehmerBasePage
	{
		[Inject] 
        private IJSRuntime JsRuntime { get; set; }

		[Inject] 
        private ITeilnehmerHttpClient teilnehmerHttpClient { get; set; }

		[Parameter]
		public string Druckvorstufe { get; set; }

		/// <summary>
		/// Starts as an empty model but is replaced by the loaded result. That result may be null,
		/// which selects the invalid-link message.
		/// </summary>
		public StudienheftEvaluationViewModel Evaluation { get; set; } = new();

		private bool IsLoaded { get; set; }
		private bool Bereitsaugesfüllt { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			if (!IsLoaded)
			{
				builder.OpenComponent<GridSkeletonComponent>(9);
				builder.CloseComponent();
				return;
			}

			if (Evaluation == null)
			{
				builder.AddMarkupContent(0, "<p>Der angegebene Link ist ungültig</p>");
				return;
			}

			builder.OpenElement(1, "h3");
			builder.AddContent(2, "Evaluation Studienheft \"");
			builder.AddContent(3, Evaluation.Titel);
			builder.AddContent(4, "\"");
			builder.CloseElement();

			if (Bereitsaugesfüllt)
			{
				builder.AddMarkupContent(5, "<p>Du hast dieses Studienheft bereits bewertet.</p>");
				return;
			}

			builder.OpenComponent<EvaluationComponent>(6);
			builder.AddComponentParameter(7, "EvaluationList", Evaluation.EvaluationFragen);
			builder.AddComponentParameter(8, "OnSaveEvaluation", EventCallback.Factory.Create<List<EvaluationViewModel>>(this, OnSaveEvaluationHandler));
			builder.CloseComponent();
		}

		protected override async Task OnInitializedAsync()
		{
			await OnLoadStudienheftEvaluation();
		}

		private async Task OnLoadStudienheftEvaluation()
		{
			BaseTeilnehmer baseTeilnehmer = new BaseTeilnehmer(CampusTeilnehmer);
			(HttpResponseMessage response, var evaluation) = await teilnehmerHttpClient.GetStudienheftEvaluation(baseTeilnehmer, Druckvorstufe);
			Evaluation = evaluation;
			// HTTP 208 AlreadyReported from the service marks the booklet as already rated, which
			// replaces the form with a notice.
			Bereitsaugesfüllt = response.StatusCode == HttpStatusCode.AlreadyReported;

			// IsLoaded is set last, so the skeleton is replaced only once Evaluation and the rated
			// flag are both in place.
			IsLoaded = true;
			await InvokeAsync(StateHasChanged);
		}

		private async Task OnSaveEvaluationHandler(List<EvaluationViewModel> evaluationItems)
		{
			// The form's answers overwrite the question list on the model before the whole model
			// is sent. A failed save shows the service error dialog.
			Evaluation.EvaluationFragen = evaluationItems;
			var response = await teilnehmerHttpClient.SaveStudienheftEvaluation(Evaluation, CampusTeilnehmer.CurrentKurs.KursKey);
			if (!response.IsSuccessStatusCode)
			{
				await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
			}
			await InvokeAsync(StateHasChanged);
		}
	}
}

/*
 * Builds the code-behind for an overview with three collapsible sections: Verlauf, Studienmaterial
 * and Arbeitsmaterial. On the first render it rebuilds the section list and fetches two material
 * counts in parallel. It sets each section's count and visibility from those counts, re-points the
 * expanded selection to the new items, then requests a re-render. The load handlers later
 * overwrite counts by list index.
 */
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Services;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
	public partial class TeilnehmerStudienverlaufUebersicht : TeilnehmerComponentBaseClass
	{
		[Parameter, EditorRequired]
		public bool TrackingEnabled { get; set; } = false;
		private bool isSmallDown { get; set; } = false;
		public int ActiveTabIndex { get; set; } = 0;

		/// <summary>
		/// Initialisiert die Komponente.
		/// </summary>
		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			if (firstRender)
			{
				InitContentList();

				// Both requests start before the await, so they run at the same time.
				var countArbeitsmaterialTask = teilnehmerService.CountArbeitsunterlagen(baseTeilnehmer);
				var countStudienmaterialTask = teilnehmerService.CountTeilnehmerStudienmaterialAsync(baseTeilnehmer);

				await Task.WhenAll(countArbeitsmaterialTask, countStudienmaterialTask);

				// A failed response gives a null Count; null > 0 is false, so that section is
				// hidden.
				contentTemplateItems[1].Count = countStudienmaterialTask.Result.response.IsSuccessStatusCode ? countStudienmaterialTask.Result.value : null;
				contentTemplateItems[1].Visible = contentTemplateItems[1].Count > 0;

				contentTemplateItems[2].Count = countArbeitsmaterialTask.Result.response.IsSuccessStatusCode ? countArbeitsmaterialTask.Result.value : null;
				contentTemplateItems[2].Visible = contentTemplateItems[2].Count > 0;

				// InitContentList created new item instances, so the expanded entry is swapped for
				// the new item with the same Id; with no match, the list holds null.
				if (ExpandedItems.Any())
				{
					var expandItem = ExpandedItems.First() as ContentTemplateItem;

					ExpandedItems = new List<ContentTemplateItem>()
					{
						contentTemplateItems.FirstOrDefault(a => a.Id == expandItem.Id)
					};
				}

				await InvokeAsync(StateHasChanged);
			}
		}


		/// <summary>
		/// Only Count is set here, with no Visible change or StateHasChanged call.
		/// </summary>
		private async void OnStudienverlaufLoadedHandler(int anzahl)
		{
			contentTemplateItems[0].Count = anzahl;
		}

		private async void OnStudienmaterialLoadedHandler(int anzahl)
		{
			contentTemplateItems[1].Count = anzahl;
		}

		private async void OnArbeitsmaterialLoadedHandler(int anzahl)
		{
			contentTemplateItems[2].Count = anzahl;
		}

		private void InitContentList()
		{
			// Positions 0 to 2 must match the indexes the handlers and OnAfterRenderAsync write
			// to.
			contentTemplateItems = new()
			{
				new() { Id = 0, Title = "Verlauf", IconCssClass = fontawesome.Studienverlauf, Visible = true },
				new() { Id = 1, Title = "Studienmaterial", IconCssClass = fontawesome.Studienmaterial, Visible = true },
				new() { Id = 2, Title = "Arbeitsmaterial", IconCssClass = fontawesome.Arbeitsunterlagen, Visible = true }
			};
		}
		private List<ContentTemplateItem> contentTemplateItems { get; set; } = new();
		public IEnumerable<object> ExpandedItems { get; set; } = new List<object>();
	}
}

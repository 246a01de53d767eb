/*
 * Renders the modules a participant can book: an intro box, a Telerik grid and a modal
 * confirmation window, all built directly through RenderTreeBuilder. OnInitializedAsync loads
 * three text blocks by fixed keys. BuildRenderTree then emits media queries, tooltip, loader,
 * window, intro and grid, handing each larger part to a helper render method. For every grid row,
 * GetViewSettings decides whether the module is bookable and which hint to show. Clicking a book
 * button stores that row in teilnehmerModulBuchen and opens the window; confirming there runs
 * StartModulBuchung, which sends the booking, notifies the parent through OnModulGebucht, shows an
 * alert and clears the stored row.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Texte;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
	/// <summary>
	/// The markup is produced entirely in C#, so every sequence number passed to the builder is a
	/// fixed literal, and each helper method uses its own numeric range so frames never collide
	/// between renders.
	/// </summary>
	public class BuchbareModule : TeilnehmerComponentBaseClass
	{
		/// <summary>
		/// Raised only after the service reports a successful booking, with the booked module as
		/// argument, so the parent can reload its data.
		/// </summary>
		[Parameter]
		[EditorRequired]
		public EventCallback<TemplateStudiengangModulViewModel> OnModulGebucht { get; set; }

		/// <summary>
		/// Bound as the grid's Data and also scanned when deciding whether the optional start-date
		/// and description columns are emitted.
		/// </summary>
		[Parameter]
		[EditorRequired]
		public List<TemplateStudiengangModulViewModel> BuchbareModuls { get; set; } = default!;

		/// <summary>
		/// Supplies the current counters, limits and booking periods that feed both the intro
		/// sentences and the per-row booking checks in GetViewSettings.
		/// </summary>
		[Parameter]
		[EditorRequired]
		public ModulbuchungSettingsViewModel ModulBuchungSettings { get; set; } = default!;

		/// <summary>
		/// Chooses which intro text key, booking periods and counter sentence RenderEinleitung
		/// shows; null falls back to the generic text and shows no counter.
		/// </summary>
		[Parameter]
		[EditorRequired]
		public ModulTyp? Modultyp { get; set; }

		[Parameter]
		public bool ShowModulPreis { get; set; } = false;

		[Parameter]
		public bool ShowECTS { get; set; } = false;

		/// <summary>
		/// Expression-bodied, so each access builds a new list; the three keys match the ones
		/// RenderEinleitung picks from.
		/// </summary>
		private static List<string> A1TexteKeysRequired => new()
		{
			"TeilnehmerCampus_Termine_BuchbareModule_Text",
			"TeilnehmerCampus_Termine_BuchbareVertiefungsModule_Text",
			"TeilnehmerCampus_Termine_BuchbareErgaenzungsModule_Text",
		};

		/// <summary>
		/// Stays null until the texts load successfully, and the intro box is only rendered once it
		/// is set.
		/// </summary>
		private Dictionary<string, string>? a1TexteDictionary { get; set; }
		/// <summary>
		/// Updated by the MediumUp media query; it switches the grid between the single mobile
		/// column and the desktop columns and changes how tooltips open.
		/// </summary>
		private bool isMediumUp { get; set; }

		/// <summary>
		/// Empty on medium-up screens, which leaves the title column without a fixed width.
		/// </summary>
		private string titleWidth => isMediumUp ? "" : "120px";

		/// <summary>
		/// Filled by the component reference capture in BuildRenderTree, so it is null before the
		/// first render; StartModulBuchung uses it to rebind after a booking.
		/// </summary>
		public Telerik.Blazor.Components.TelerikGrid<TemplateStudiengangModulViewModel>? Grid { get; set; }
		/// <summary>
		/// The module whose confirmation window is open or whose booking is in progress; the window
		/// title, window content and loader text all read it.
		/// </summary>
		private TemplateStudiengangModulViewModel? teilnehmerModulBuchen { get; set; } = null;
		private bool isLoadingModulBuchen { get; set; }
		private bool isExtraLarge { get; set; }
		private bool isModulBuchenVisible { get; set; }
		/// <summary>
		/// Gates the Anmelden button in the window; it starts as true when a module has no booking
		/// hint and must be ticked by the user otherwise.
		/// </summary>
		private bool isModulBuchenHinweisChecked { get; set; }
		protected override async Task OnInitializedAsync()
		{
			// A non-success status or a null list leaves the dictionary null, which hides the
			// intro box entirely.
			var a1Texte = await texteService.GetTexteFromTextKeyListAsync(A1TexteKeysRequired);
			if (a1Texte.Item1.IsSuccessStatusCode && a1Texte.Item2 != null)
			{
				var texte = a1Texte.Item2;
				// Missing keys or texts become empty strings; ToDictionary throws if two entries
				// end up with the same key.
				a1TexteDictionary = texte.ToDictionary(t => t.TextKey ?? "", t => t.Text ?? "");
			}
		}
		/// <summary>
		/// Uses the points wording only when point counting is active (UseAnzahlAufbaumodule is
		/// false) and a point maximum exists, e.g. 10 and 30 give "Du hast aktuell 10 von maximal
		/// 30 Punkten gebucht."; otherwise it falls back to the count wording.
		/// </summary>
		private string EinleitungsTextAufbauModule
		{
			get
			{
				return ModulBuchungSettings?.UseAnzahlAufbaumodule == false && ModulBuchungSettings.MaxPunkteAufbaumodul != null
					? $"Du hast aktuell {ModulBuchungSettings.AktuellePunkteGebuchterAufbauModule} von maximal {ModulBuchungSettings.MaxPunkteAufbaumodul} Punkten gebucht."
					: $"Du hast aktuell {ModulBuchungSettings?.AktuelleAnzahlGebuchterAufbauModule} von maximal {ModulBuchungSettings?.MaxAnzahlAufbauModule} Wahlmodul(en) gebucht.";
			}
		}
		private string EinleitungsTextPflichtModule
		{
			get
			{
				return $"Du hast aktuell {ModulBuchungSettings?.AktuelleAnzahlGebuchterPflichtModule} von maximal {ModulBuchungSettings?.MaxAnzahlPflichtModule} Vertiefungsmodul(en) gebucht.";
			}
		}
		/// <summary>
		/// Returns (text, bookable, infoVisible) for one row: a non-empty text always comes with
		/// bookable false and the info icon shown, while ("", true, false) means the book button
		/// appears and no icon. The checks run in a fixed order and the first failing one wins:
		/// internal-only hint, then module-type limits, then booking period, minimum ECTS and
		/// finally prerequisites.
		/// </summary>
		private (string, bool, bool) GetViewSettings(TemplateStudiengangModulViewModel? templateStudiengang)
		{
			// A null row is treated as bookable with no hint.
			if (templateStudiengang != null)
			{
				// Only internal-only modules that carry a BuchungsHinweis skip all checks; they
				// fall through to the return at the end, which shows that hint.
				if (!templateStudiengang.NurInternBuchbar || templateStudiengang.BuchungsHinweis == null)
				{
					switch (templateStudiengang.ModulTypId)
					{
						// Only priced modules are checked here, and only participants explicitly
						// flagged as not contract partner are blocked; a null course or flag lets
						// the row continue to the period checks.
						case (int)ModulTyp.Ergaenzungsmodul:
							{
								if (templateStudiengang.ModulPreis.HasValue && templateStudiengang.ModulPreis.GetValueOrDefault() > decimal.Zero)
								{
									// Pro Ergaenzungsmodul die Erlaubnis des Vertragspartners verlangen
									if (CampusTeilnehmer?.CurrentKurs?.IsVertragspartner == false)
									{
										return ("Da Du nicht Vertragspartner für Deinen Studiengang bist, kannst Du online keine Ergänzungsmodule buchen. Bitte wende Dich für die Buchung an Deinen Studienberater.", false, true);
									}
								}
							}
							break;
						// Limits for elective modules can be counted either in points or in number
						// of modules, and UseAnzahlAufbaumodule selects which of the following
						// checks apply.
						case (int)ModulTyp.Wahlmodulmodul:
							{
								// The lifted negation is true only when UseAnzahlAufbaumodule is
								// false; with null settings or a null flag the comparison is false
								// and this block is skipped.
								if (!ModulBuchungSettings?.UseAnzahlAufbaumodule == true)
								{
									if (ModulBuchungSettings?.MaxAufbaumodulErreicht == true)
									{
										return ($"Du hast bereits die maximale Zahl von {ModulBuchungSettings?.MaxPunkteAufbaumodul} Punkten bereits gebuchter Wahlmodule erreicht.", false, true);
									}
								}

								// Die bereits gebuchten AufbaumodulPunkte pruefen und Modul nur buchbar wenn Punktestand nicht ueberschritten wird
								if (ModulBuchungSettings?.UseAnzahlAufbaumodule != true)
								{
									// Adds this module's ECTS to the points already booked, e.g.
									// 20 booked plus 10 gives 30, which exceeds a maximum of 25
									// and blocks the row.
									var sum = ModulBuchungSettings?.AktuellePunkteGebuchterAufbauModule + templateStudiengang.ECTS;
									double? maxCalc = (ModulBuchungSettings.MaxPunkteAufbaumodul != null) ? (double?)ModulBuchungSettings.MaxPunkteAufbaumodul : null;

									// Lifted comparison: if either the sum or the maximum is null
									// the result is false, so a missing point maximum never blocks
									// booking.
									if (sum > maxCalc)
									{
										return ($"Die Buchung dieses Moduls würde den maximal möglichen Wert in Höhe von {ModulBuchungSettings?.MaxPunkteAufbaumodul} Punkten überschreiten.", false, true);
									}
								}

								// Count mode relies on the precomputed MaxAufbaumodulErreicht flag
								// rather than comparing counters here.
								if (ModulBuchungSettings?.UseAnzahlAufbaumodule == true && ModulBuchungSettings.MaxAufbaumodulErreicht == true)
								{
									return ($"Du hast aktuell {ModulBuchungSettings?.AktuelleAnzahlGebuchterAufbauModule} von maximal {ModulBuchungSettings?.MaxAnzahlAufbauModule} Wahlmodul(en) gebucht.", false, true);
								}
							}
							break;
						case (int)ModulTyp.Pflichtmodul:
							{
								// MaxPflichtModule pruefen
								if (ModulBuchungSettings?.MaxAnzahlPflichtModule != null
									&& ModulBuchungSettings.AktuelleAnzahlGebuchterPflichtModule >= ModulBuchungSettings.MaxAnzahlPflichtModule)
								{
									return ($"Du hast bereits die maximale Zahl von {ModulBuchungSettings.MaxAnzahlPflichtModule} Vertiefungsmodul(en) erreicht.", false, true);
								}
							}
							break;
					}
					// set messages
					if (templateStudiengang.IsInBookingTimeSpan || A1Settings?.UseBuchungszeitraeume != true || templateStudiengang.ModulTypId == (int)ModulTyp.Ergaenzungsmodul)
					{
						// Fails only for a module inside its window whose period has not started
						// while windows are in use; a supplementary module outside its window
						// passes here via the first condition.
						if (!templateStudiengang.IsInBookingTimeSpan || templateStudiengang.BuchungszeitraumBegonnen || A1Settings?.UseBuchungszeitraeume != true)
						{
							// A module without a minimum ECTS value skips this requirement.
							if (templateStudiengang.MindestEctsErreicht || templateStudiengang.MindestEcts == null)
							{
								if (templateStudiengang.ModulVorraussetzungenErfuellt)
								{
									return ("", true, false);
								}
								return ("Du hast noch nicht alle Voraussetzungen zum Buchen dieses Moduls erfüllt.", false, true);
							}
							return ($"Du benötigst mindestens {templateStudiengang.MindestEcts} Punkte um dieses Modul buchen zu können.", false, true);
						}
						return ("Der Buchungszeitraum für dieses Modul hat noch nicht begonnen.", false, true);
					}
					return ("Das Modul befindet sich außerhalb des Buchungszeitraumes.", false, true);
				}
				// Internal-only module with a hint: the hint itself becomes the displayed reason.
				return (templateStudiengang.BuchungsHinweis, false, true);
			}
			return ("", true, false);
		}
		/// <summary>
		/// Opens the confirmation window for a row; the hint checkbox is pre-ticked when there is
		/// no HinweisBuchung, so the Anmelden button is enabled straight away in that case.
		/// </summary>
		private async Task OnModulBuchen(TemplateStudiengangModulViewModel modulViewModel)
		{
			isModulBuchenHinweisChecked = string.IsNullOrWhiteSpace(modulViewModel?.HinweisBuchung);
			isModulBuchenVisible = true;
			teilnehmerModulBuchen = modulViewModel;
			await InvokeAsync(StateHasChanged);
		}

		/// <summary>
		/// Invoked from the window's Anmelden button. It hides the window and shows the loader
		/// before the service call, then turns the loader off before any alert so the overlay does
		/// not stay over the dialog.
		/// </summary>
		private async Task StartModulBuchung()
		{
			// Without a module id no request is sent and only the error alert appears.
			if (teilnehmerModulBuchen?.StudiengangModulId != null)
			{
				isLoadingModulBuchen = true;
				isModulBuchenHinweisChecked = true;
				isModulBuchenVisible = false;
				await InvokeAsync(StateHasChanged);
				var modulBuchung = new TeilnehmerModulbuchenViewModel
				{
					TemplateStudiengangModulId = teilnehmerModulBuchen.StudiengangModulId,
					Studid = baseTeilnehmer.Studid,
					KursKey = baseTeilnehmer.KursKey,
					AutoMail = true,
					ModulTyp = teilnehmerModulBuchen.ModulTypId,
					StartDatum = AppSettings?.Plattform == "DORBEDEX" ? teilnehmerModulBuchen.PublishingDate : null
				};
				var (responseMessage, erfolgreich) = await teilnehmerService.AddTeilnehmerBuchbaresModulAsync(modulBuchung);
				isLoadingModulBuchen = false;
				await InvokeAsync(StateHasChanged);
				if (responseMessage.IsSuccessStatusCode && erfolgreich)
				{
					// The parent is notified before the alert and before teilnehmerModulBuchen is
					// cleared, so it still receives the booked module.
					await OnModulGebucht.InvokeAsync(teilnehmerModulBuchen);
					await Dialogs.AlertAsync("Das Modul wurde erfolgreich gebucht.", "Buchung");
				}
				else
				{
					await Dialogs.AlertAsync("Fehler beim Buchen des Moduls.", "Fehler");
				}
				// Rebind runs after success and failure alike, and clearing the stored module
				// afterwards empties the window title and loader text.
				Grid?.Rebind();
				teilnehmerModulBuchen = null;
				await InvokeAsync(StateHasChanged);
			}
			else
			{
				await Dialogs.AlertAsync("Fehler beim Buchen des Moduls.", "Fehler");
			}
		}

		/// <summary>
		/// Sequence numbers 0 to 34 belong here; 35 to 71 are used by RenderModulBuchenContent, 72
		/// to 99 by the intro block and its helpers, and 100 to 217 by the grid and its column
		/// templates.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// Each media query reports through OnChange, and the callback created with this
			// triggers a re-render so layout-dependent parameters pick up the new flag.
			builder.OpenComponent<TelerikMediaQuery>(0);
			builder.AddComponentParameter(1, "Media", WindowBreakPoints.ExtraLarge);
			builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => { isExtraLarge = matches; }));
			builder.CloseComponent();

			builder.OpenComponent<TelerikMediaQuery>(4);
			builder.AddComponentParameter(5, "Media", WindowBreakPoints.MediumUp);
			builder.AddComponentParameter(6, "OnChange", EventCallback.Factory.Create<bool>(this, matches => { isMediumUp = matches; }));
			builder.CloseComponent();

			// Attaches a tooltip to i elements with a title inside the grid; it opens on hover on
			// medium-up screens and on click below that.
			builder.OpenComponent<TelerikTooltip>(8);
			builder.AddComponentParameter(9, "TargetSelector", ".buchbare-module-grid i[title]");
			builder.AddComponentParameter(10, "ShowOn", isMediumUp ? TooltipShowEvent.Hover : TooltipShowEvent.Click);
			builder.AddComponentParameter(11, "Position", TooltipPosition.Bottom);
			builder.CloseComponent();

			// Shown while isLoadingModulBuchen is true; the text names the module held in
			// teilnehmerModulBuchen.
			builder.OpenComponent<TelerikLoaderContainer>(13);
			builder.AddComponentParameter(14, "Visible", isLoadingModulBuchen);
			builder.AddComponentParameter(15, "Text", $"Das Modul \"{teilnehmerModulBuchen?.ModulTitel}\" wird gebucht. Bitte warten...");
			builder.CloseComponent();

			builder.OpenComponent<TelerikWindow>(17);
			builder.AddComponentParameter(18, "Centered", true);
			builder.AddComponentParameter(19, "MaxHeight", "100vH");
			builder.AddComponentParameter(20, "Modal", true);
			builder.AddComponentParameter(21, "Size", "lg");
			// Below the extra-large breakpoint the window opens maximized.
			builder.AddComponentParameter(22, "State", isExtraLarge ? WindowState.Default : WindowState.Maximized);
			builder.AddComponentParameter(23, "Visible", isModulBuchenVisible);
			// Keeps isModulBuchenVisible in sync when the user closes the window with its close
			// action.
			builder.AddComponentParameter(24, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => { isModulBuchenVisible = visible; }));
			builder.AddAttribute(25, "WindowTitle", (RenderFragment)(title =>
			{
				title.OpenElement(26, "div");
				title.AddAttribute(27, "class", "text-truncate");
				title.AddAttribute(28, "title", teilnehmerModulBuchen?.ModulTitel);
				title.AddContent(29, teilnehmerModulBuchen?.ModulTitel);
				title.CloseElement();
			}));
			builder.AddAttribute(30, "WindowActions", (RenderFragment)(actions =>
			{
				actions.OpenComponent<WindowAction>(31);
				actions.AddComponentParameter(32, "Name", "Close");
				actions.AddComponentParameter(33, "Title", "Schliessen");
				actions.CloseComponent();
			}));
			builder.AddAttribute(34, "WindowContent", (RenderFragment)RenderModulBuchenContent);
			builder.CloseComponent();

			// The intro box waits for both the participant and the loaded texts.
			if (CampusTeilnehmer != null && a1TexteDictionary != null)
			{
				builder.OpenElement(72, "div");
				builder.AddAttribute(73, "class", "alert k-bg-info m-2");
				builder.AddAttribute(74, "rel", "alert");
				builder.OpenComponent<TelerikStackLayout>(75);
				builder.AddComponentParameter(76, "Orientation", StackLayoutOrientation.Vertical);
				builder.AddAttribute(77, "ChildContent", (RenderFragment)RenderEinleitung);
				builder.CloseComponent();
				builder.CloseElement();
			}

			builder.OpenComponent<TelerikGrid<TemplateStudiengangModulViewModel>>(100);
			builder.AddComponentParameter(101, "Class", "pointer buchbare-module-grid");
			builder.AddComponentParameter(102, "Data", BuchbareModuls);
			builder.AddComponentParameter(103, "Sortable", true);
			builder.AddComponentParameter(104, "Resizable", true);
			builder.AddAttribute(105, "GridColumns", (RenderFragment)RenderGridColumns);
			// The capture is what makes Grid available to StartModulBuchung.
			builder.AddComponentReferenceCapture(217, grid => Grid = (TelerikGrid<TemplateStudiengangModulViewModel>)grid);
			builder.CloseComponent();
		}

		/// <summary>
		/// The hint block and its checkbox appear only when the module has a HinweisBuchung;
		/// otherwise the checkbox flag was already set to true by OnModulBuchen.
		/// </summary>
		private void RenderModulBuchenContent(RenderTreeBuilder builder)
		{
			builder.OpenComponent<TelerikStackLayout>(35);
			builder.AddComponentParameter(36, "Orientation", StackLayoutOrientation.Vertical);
			builder.AddComponentParameter(37, "Spacing", "10px");
			builder.AddAttribute(38, "ChildContent", (RenderFragment)(content =>
			{
				content.OpenElement(39, "div");
				content.AddContent(40, "Hiermit möchte ich mich zum ");
				content.AddContent(41, teilnehmerModulBuchen?.ModulTyp);
				content.AddContent(42, " \"");
				content.AddContent(43, teilnehmerModulBuchen?.ModulTitel);
				content.AddContent(44, "\" ");
				content.AddContent(45, ShowECTS ? $"[ECTS: ({teilnehmerModulBuchen?.ECTS})]" : "");
				content.AddContent(46, " verbindlich anmelden.");
				content.CloseElement();

				content.OpenElement(48, "div");
				// The description is inserted as markup without escaping, and only line breaks
				// matching Environment.NewLine of the host are turned into br tags.
				content.AddContent(49, (MarkupString)(teilnehmerModulBuchen?.Beschreibung ?? string.Empty).Replace(Environment.NewLine, "<br />"));
				content.CloseElement();

				if (!string.IsNullOrWhiteSpace(teilnehmerModulBuchen?.HinweisBuchung))
				{
					content.OpenElement(50, "div");
					content.AddContent(51, (MarkupString)(teilnehmerModulBuchen?.HinweisBuchung ?? string.Empty).Replace(Environment.NewLine, "<br />"));
					content.CloseElement();

					content.OpenElement(53, "div");
					content.OpenComponent<TelerikCheckBox<bool>>(54);
					content.AddComponentParameter(55, "Id", "cbHinweisBuchung");
					content.AddComponentParameter(56, "Value", isModulBuchenHinweisChecked);
					content.AddComponentParameter(57, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { isModulBuchenHinweisChecked = value; }));
					// ValueExpression is supplied alongside Value and ValueChanged, as the two-way
					// binding pattern in Blazor expects.
					content.AddComponentParameter(58, "ValueExpression", (Expression<Func<bool>>)(() => isModulBuchenHinweisChecked));
					content.CloseComponent();
					content.AddMarkupContent(60, "<label for=\"cbHinweisBuchung\"> Habe ich zur Kenntniss genommen.</label>");
					content.CloseElement();
				}

				content.OpenElement(61, "div");
				content.OpenComponent<TelerikButton>(62);
				content.AddComponentParameter(63, "Enabled", isModulBuchenHinweisChecked);
				content.AddComponentParameter(64, "Title", "Anmelden");
				// StartModulBuchung reads the module from teilnehmerModulBuchen, so no row
				// argument is passed here.
				content.AddComponentParameter(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, StartModulBuchung));
				content.AddComponentParameter(66, "ThemeColor", "primary");
				content.AddAttribute(67, "ChildContent", (RenderFragment)(button =>
				{
					button.OpenComponent<FontAwesomeIcon>(68);
					button.AddComponentParameter(69, "IconClass", fontawesome.ModulBuchen);
					button.AddComponentParameter(70, "MarginEnd", (int?)1);
					button.CloseComponent();
					button.AddContent(71, "Anmelden");
				}));
				content.CloseComponent();
				content.CloseElement();
			}));
			builder.CloseComponent();
		}

		/// <summary>
		/// Renders the intro: an optional video link for elective modules, the loaded text for the
		/// current module type, then booking periods and a counter sentence.
		/// </summary>
		private void RenderEinleitung(RenderTreeBuilder builder)
		{
			// The video paragraph appears only for elective modules with a non-empty video URL,
			// which opens in a new tab.
			if (Modultyp == ModulTyp.Wahlmodulmodul && !string.IsNullOrEmpty(ModulBuchungSettings.WahlmodulVideoUrl))
			{
				builder.OpenElement(78, "div");
				builder.OpenElement(79, "p");
				builder.AddMarkupContent(80, "Du kannst Dich noch nicht entscheiden, welche Module Du wählen möchtest?<br>Um einen Eindruck von den Inhalten und Dozenten zu erhalten, schaue Dir unser ");
				builder.OpenElement(81, "a");
				builder.AddAttribute(82, "href", ModulBuchungSettings.WahlmodulVideoUrl);
				builder.AddAttribute(83, "target", "_blank");
				builder.AddMarkupContent(84, "<b>Vorstellungsvideo</b>");
				builder.CloseElement();
				builder.AddContent(85, " an.");
				builder.CloseElement();
				builder.CloseElement();
			}

			var textKey = Modultyp switch
			{
				ModulTyp.Pflichtmodul => "TeilnehmerCampus_Termine_BuchbareVertiefungsModule_Text",
				ModulTyp.Ergaenzungsmodul => "TeilnehmerCampus_Termine_BuchbareErgaenzungsModule_Text",
				_ => "TeilnehmerCampus_Termine_BuchbareModule_Text",
			};
			builder.OpenElement(86, "div");
			// A key missing from the dictionary renders as an empty div.
			builder.AddContent(87, (MarkupString)(a1TexteDictionary?.GetValueOrDefault(textKey, "") ?? ""));
			builder.CloseElement();

			builder.OpenElement(91, "div");
			// Supplementary modules and a null Modultyp get an empty div here, without periods or
			// counter.
			switch (Modultyp)
			{
				case ModulTyp.Wahlmodulmodul:
					// Passing 92 makes the helper use 92 to 94, leaving 95 free for the counter
					// sentence; the compulsory branch does the same with 96 to 98 and 99.
					RenderBuchungszeitraeume(builder, 92);
					builder.AddContent(95, EinleitungsTextAufbauModule);
					break;
				case ModulTyp.Pflichtmodul:
					RenderBuchungszeitraeume(builder, 96);
					builder.AddContent(99, EinleitungsTextPflichtModule);
					break;
			}
			builder.CloseElement();
		}

		/// <summary>
		/// Emits nothing when there are no booking periods; otherwise one list with a li per
		/// period, using sequence, sequence plus one and plus two.
		/// </summary>
		private void RenderBuchungszeitraeume(RenderTreeBuilder builder, int sequence)
		{
			if (ModulBuchungSettings?.Buchungszeitraeume?.Any() == true)
			{
				builder.OpenElement(sequence, "ul");
				foreach (var zeitraum in ModulBuchungSettings.Buchungszeitraeume)
				{
					builder.OpenElement(sequence + 1, "li");
					builder.AddContent(sequence + 2, zeitraum);
					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}

		/// <summary>
		/// Mobile screens get only the first column, whose template carries all row details; every
		/// other column is visible only on medium-up screens.
		/// </summary>
		private void RenderGridColumns(RenderTreeBuilder builder)
		{
			builder.OpenComponent<GridColumn>(106);
			builder.AddComponentParameter(107, "Field", "ModulTitel");
			builder.AddComponentParameter(108, "Title", "Titel");
			// Inverse of the desktop title column below, so exactly one of the two title columns
			// is shown at any size.
			builder.AddComponentParameter(109, "Visible", (bool?)!isMediumUp);
			builder.AddComponentParameter(110, "Width", "100%");
			builder.AddAttribute(111, "Template", (RenderFragment<object>)RenderModulTemplateMobil);
			builder.CloseComponent();

			// The start-date column is added only on DORBEDEX and only if at least one module has a
			// PublishingDate.
			if (AppSettings?.Plattform == "DORBEDEX" && BuchbareModuls?.Any(m => m.PublishingDate.HasValue) == true)
			{
				builder.OpenComponent<GridColumn>(153);
				builder.AddComponentParameter(154, "Field", "PublishingDate");
				builder.AddComponentParameter(155, "Title", "Startdatum");
				builder.AddComponentParameter(156, "Width", "120px");
				builder.AddComponentParameter(157, "Visible", (bool?)isMediumUp);
				builder.AddComponentParameter(158, "DisplayFormat", "{0:dd.MM.yyyy}");
				builder.CloseComponent();
			}

			builder.OpenComponent<GridColumn>(159);
			builder.AddComponentParameter(160, "Field", "ModulTitel");
			builder.AddComponentParameter(161, "Title", "Titel");
			builder.AddComponentParameter(162, "Width", titleWidth);
			builder.AddComponentParameter(163, "Visible", (bool?)isMediumUp);
			builder.CloseComponent();

			builder.OpenComponent<GridColumn>(165);
			builder.AddComponentParameter(166, "Field", "ECTS");
			builder.AddComponentParameter(167, "Title", "ECTS");
			builder.AddComponentParameter(168, "Width", "60px");
			builder.AddComponentParameter(169, "TextAlign", (ColumnTextAlign?)ColumnTextAlign.Center);
			// ECTS appears only when both the parameter allows it and the screen is medium-up.
			builder.AddComponentParameter(170, "Visible", (bool?)(ShowECTS && isMediumUp));
			builder.CloseComponent();

			builder.OpenComponent<GridColumn>(172);
			builder.AddComponentParameter(173, "Field", "ModulTyp");
			builder.AddComponentParameter(174, "Title", "Typ");
			builder.AddComponentParameter(175, "Width", "160px");
			builder.AddComponentParameter(176, "Visible", (bool?)isMediumUp);
			builder.AddAttribute(177, "Template", (RenderFragment<object>)(context => badge =>
			{
				if (context is TemplateStudiengangModulViewModel modul)
				{
					badge.OpenElement(178, "div");
					badge.AddAttribute(179, "class", "k-badge k-rounded");
					badge.AddContent(180, modul.ModulTyp);
					badge.CloseElement();
				}
			}));
			builder.CloseComponent();

			builder.OpenComponent<GridColumn>(182);
			builder.AddComponentParameter(183, "Field", "ModulPreis");
			builder.AddComponentParameter(184, "Title", "Preis");
			builder.AddComponentParameter(185, "Visible", (bool?)(ShowModulPreis && isMediumUp));
			// Formatted as currency using the current culture.
			builder.AddComponentParameter(186, "DisplayFormat", "{0:C}");
			builder.AddComponentParameter(187, "Width", "100px");
			builder.CloseComponent();

			builder.OpenComponent<GridColumn>(189);
			builder.AddComponentParameter(190, "Field", "ModulId");
			builder.AddComponentParameter(191, "Title", "");
			builder.AddComponentParameter(192, "Width", "150px");
			builder.AddComponentParameter(193, "TextAlign", (ColumnTextAlign?)ColumnTextAlign.Center);
			builder.AddComponentParameter(194, "Visible", (bool?)isMediumUp);
			// This column holds the book button and the info icon rather than the id value.
			builder.AddAttribute(195, "Template", (RenderFragment<object>)RenderModulTemplateDesktop);
			builder.CloseComponent();

			// The description column follows the same rule: DORBEDEX only, and only when some
			// module has a non-empty description.
			if (AppSettings?.Plattform == "DORBEDEX" && BuchbareModuls?.Any(m => !string.IsNullOrEmpty(m.Beschreibung)) == true)
			{
				builder.OpenComponent<GridColumn>(210);
				builder.AddComponentParameter(211, "Field", "Beschreibung");
				builder.AddComponentParameter(212, "Title", "Beschreibung");
				builder.AddComponentParameter(213, "Visible", (bool?)isMediumUp);
				builder.AddAttribute(214, "Template", (RenderFragment<object>)(context => beschreibung =>
				{
					if (context is TemplateStudiengangModulViewModel modul)
					{
						beschreibung.OpenElement(215, "div");
						beschreibung.AddContent(216, (MarkupString)(modul.Beschreibung ?? string.Empty).Replace(Environment.NewLine, "<br />"));
						beschreibung.CloseElement();
					}
				}));
				builder.CloseComponent();
			}
		}

		/// <summary>
		/// Builds the mobile row: title, optional ECTS badge and start date, info icon, optional
		/// price and the book button, all from the row's GetViewSettings result.
		/// </summary>
		private RenderFragment RenderModulTemplateMobil(object context) => builder =>
		{
			// A context of another type renders nothing.
			if (context is not TemplateStudiengangModulViewModel templateStudiengang)
			{
				return;
			}
			var (text, buchbar, infoVisible) = GetViewSettings(templateStudiengang);
			builder.OpenComponent<TelerikStackLayout>(112);
			builder.AddComponentParameter(113, "Orientation", StackLayoutOrientation.Vertical);
			builder.AddComponentParameter(114, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
			builder.AddAttribute(115, "ChildContent", (RenderFragment)(content =>
			{
				content.OpenElement(116, "div");
				content.OpenComponent<TelerikStackLayout>(117);
				content.AddComponentParameter(118, "Orientation", StackLayoutOrientation.Horizontal);
				content.AddComponentParameter(119, "Spacing", "6px");
				content.AddComponentParameter(120, "HorizontalAlign", StackLayoutHorizontalAlign.Center);
				content.AddComponentParameter(121, "Width", "100%");
				content.AddAttribute(122, "ChildContent", (RenderFragment)(info =>
				{
					info.OpenElement(123, "div");
					info.AddAttribute(124, "class", "text-break");
					info.OpenElement(125, "span");
					info.AddContent(126, templateStudiengang.ModulTitel);
					info.CloseElement();
					if (ShowECTS)
					{
						info.OpenElement(127, "span");
						info.AddAttribute(128, "class", "ms-1 badge rounded k-bg-secondary");
						info.AddContent(129, "ECTS ");
						info.AddContent(130, templateStudiengang.ECTS);
						info.CloseElement();
					}
					info.CloseElement();

					if (AppSettings?.Plattform == "DORBEDEX" && templateStudiengang.PublishingDate.HasValue)
					{
						info.OpenElement(131, "div");
						info.AddContent(132, "Startdatum: ");
						info.AddContent(133, templateStudiengang.PublishingDate);
						info.CloseElement();
					}

					if (infoVisible)
					{
						info.OpenElement(134, "div");
						info.OpenElement(135, "span");
						info.AddAttribute(136, "class", "k-text-secondary");
						info.OpenComponent<FontAwesomeIcon>(137);
						info.AddComponentParameter(138, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Xl);
						info.AddComponentParameter(139, "IconClass", fontawesome.Information);
						// The icon's title carries the reason text, which the grid tooltip
						// displays.
						info.AddComponentParameter(140, "Title", text);
						info.AddComponentParameter(141, "MarginStart", (int?)2);
						info.CloseComponent();
						info.CloseElement();
						info.CloseElement();
					}
				}));
				content.CloseComponent();
				content.CloseElement();

				// Price is shown only when enabled and the module has one, formatted as currency.
				if (ShowModulPreis && templateStudiengang.ModulPreis.HasValue)
				{
					content.OpenElement(142, "div");
					content.AddContent(143, templateStudiengang.ModulPreis.Value.ToString("C"));
					content.CloseElement();
				}

				// The button is emitted only for bookable rows, so unbookable rows show the info
				// icon instead.
				if (buchbar)
				{
					content.OpenElement(144, "div");
					content.OpenComponent<TelerikButton>(145);
					content.AddComponentParameter(146, "Enabled", buchbar);
					content.AddComponentParameter(147, "Icon", (object)fontawesome.ModulBuchen);
					content.AddComponentParameter(148, "Title", "Buchen");
					content.AddComponentParameter(149, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnModulBuchen(templateStudiengang)));
					content.AddComponentParameter(150, "Size", "sm");
					content.AddAttribute(151, "ChildContent", (RenderFragment)(button => button.AddContent(152, "Buchen")));
					content.CloseComponent();
					content.CloseElement();
				}
			}));
			builder.CloseComponent();
		};

		/// <summary>
		/// Desktop counterpart of the mobile template: the book button for bookable rows and the
		/// info icon whenever GetViewSettings returned a reason.
		/// </summary>
		private RenderFragment RenderModulTemplateDesktop(object context) => builder =>
		{
			if (context is not TemplateStudiengangModulViewModel templateStudiengang)
			{
				return;
			}
			var (text, buchbar, infoVisible) = GetViewSettings(templateStudiengang);
			builder.OpenComponent<TelerikStackLayout>(196);
			builder.AddComponentParameter(197, "Orientation", StackLayoutOrientation.Horizontal);
			builder.AddAttribute(198, "ChildContent", (RenderFragment)(content =>
			{
				if (buchbar)
				{
					content.OpenComponent<TelerikButton>(199);
					content.AddComponentParameter(200, "Enabled", buchbar);
					content.AddComponentParameter(201, "Icon", (object)fontawesome.ModulBuchen);
					content.AddComponentParameter(202, "Title", "Buchen");
					content.AddComponentParameter(203, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnModulBuchen(templateStudiengang)));
					content.AddAttribute(204, "ChildContent", (RenderFragment)(button => button.AddContent(205, "Buchen")));
					content.CloseComponent();
				}

				if (infoVisible)
				{
					content.OpenComponent<FontAwesomeIcon>(206);
					content.AddComponentParameter(207, "IconClass", fontawesome.Information);
					content.AddComponentParameter(208, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Lg);
					content.AddComponentParameter(209, "Title", text);
					content.CloseComponent();
				}
			}));
			builder.CloseComponent();
		};
	}
}

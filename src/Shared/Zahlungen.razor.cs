/*
 * Shows a participant's payments in a grid with open-amount totals, a bank-details block and an
 * optional PayPal payment dialog. On initialization, LoadZahlungen fetches the payment list and
 * the payment settings; while it runs, a loading skeleton replaces the page. Three media queries
 * keep the breakpoint flags current, and the grid uses them to show or hide columns. Clicking the
 * PayPal icon on an open row stores that row as currentZahlung, opens the window and hands a .NET
 * reference to the page script. The script then calls OnPaypalPayed back by name, which records
 * the payment and closes the window.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using A1TeilnehmerLibrary;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Zahlungen;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

public class Zahlungen : TeilnehmerComponentBaseClass
{
	/// <summary>
	/// Builds the markup from the component's fields, so the page only changes after those fields
	/// change and a render follows. Each flag or list the handlers below set is read here.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		// The media queries render nothing visible. Their OnChange callbacks store whether each
		// breakpoint currently matches, and the Visible parameters of the grid columns read those
		// flags.
		__builder.OpenComponent<TelerikMediaQuery>(0);
		__builder.AddComponentParameter(1, "Media", (object)WindowBreakPoints.SmallDown);
		__builder.AddComponentParameter(2, "OnChange", (object)EventCallback.Factory.Create<bool>(this, delegate(bool matches)
		{
			isSmallDown = matches;
		}));
		__builder.CloseComponent();
		__builder.AddMarkupContent(3, "\r\n");
		__builder.OpenComponent<TelerikMediaQuery>(4);
		__builder.AddComponentParameter(5, "Media", (object)WindowBreakPoints.MediumUp);
		__builder.AddComponentParameter(6, "OnChange", (object)EventCallback.Factory.Create<bool>(this, delegate(bool matches)
		{
			isMediumUp = matches;
		}));
		__builder.CloseComponent();
		__builder.AddMarkupContent(7, "\r\n");
		__builder.OpenComponent<TelerikMediaQuery>(8);
		__builder.AddComponentParameter(9, "Media", (object)WindowBreakPoints.LargeUp);
		__builder.AddComponentParameter(10, "OnChange", (object)EventCallback.Factory.Create<bool>(this, delegate(bool matches)
		{
			isLargeUp = matches;
		}));
		__builder.CloseComponent();
		// isLoading returns before the window, grid and bank block are built, so during loading
		// only the media queries and the skeleton exist.
		if (isLoading)
		{
			__builder.OpenComponent<GridSkeleton>(11);
			__builder.CloseComponent();
			return;
		}
		// A modal PayPal dialog whose visibility is two-way bound to payPalWindowVisible. Closing
		// it through its Close action writes false back through VisibleChanged.
		__builder.OpenComponent<TelerikWindow>(12);
		__builder.AddComponentParameter(13, "Modal", (object)true);
		__builder.AddComponentParameter(14, "MaxHeight", (object)"100%");
		__builder.AddComponentParameter(15, "MaxWidth", (object)"300px");
		__builder.AddComponentParameter(16, "Centered", (object)true);
		__builder.AddComponentParameter(17, "Size", (object)"lg");
		__builder.AddComponentParameter(18, "State", (object)WindowState.Normal);
		__builder.AddComponentParameter(19, "Visible", (object)payPalWindowVisible);
		__builder.AddComponentParameter(20, "VisibleChanged", (object)EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, delegate(bool __value)
		{
			payPalWindowVisible = __value;
		}, payPalWindowVisible)));
		__builder.AddAttribute(21, "WindowTitle", (RenderFragment)delegate(RenderTreeBuilder __builder2)
		{
			__builder2.AddMarkupContent(22, "\r\n            PayPal\r\n        ");
		});
		__builder.AddAttribute(23, "WindowContent", (RenderFragment)delegate(RenderTreeBuilder __builder2)
		{
			// The body is drawn only for a payment with a date and an open amount above zero,
			// because Datum.Value and the amount are read unguarded below. A null Offen counts as
			// 0 here and leaves the window empty.
			if (currentZahlung != null && currentZahlung.Datum.HasValue && currentZahlung.Offen.GetValueOrDefault() > 0m)
			{
				__builder2.OpenComponent<TelerikStackLayout>(24);
				__builder2.AddComponentParameter(25, "Spacing", (object)"8px");
				__builder2.AddComponentParameter(26, "Orientation", (object)StackLayoutOrientation.Vertical);
				__builder2.AddAttribute(27, "ChildContent", (RenderFragment)delegate(RenderTreeBuilder __builder3)
				{
					__builder3.OpenElement(28, "div");
					__builder3.AddMarkupContent(29, "<b>Betrag:</b> ");
					__builder3.AddContent(30, currentZahlung.Offen.GetValueOrDefault().ToString("C2"));
					__builder3.CloseElement();
					__builder3.AddMarkupContent(31, "\r\n                    ");
					__builder3.OpenElement(32, "div");
					__builder3.AddMarkupContent(33, "<b>Fälligkeit:</b> ");
					__builder3.AddContent(34, currentZahlung.Datum.Value.ToShortDateString());
					__builder3.CloseElement();
					// An empty container with a fixed id. OnZahlungPayPalClicked requests a render
					// that includes it before calling paypalButton.
					__builder3.AddMarkupContent(35, "\r\n                    <div id=\"paypal-button-container\"></div>");
				});
				__builder2.CloseComponent();
			}
		});
		__builder.AddAttribute(36, "WindowActions", (RenderFragment)delegate(RenderTreeBuilder __builder2)
		{
			__builder2.OpenComponent<WindowAction>(37);
			__builder2.AddComponentParameter(38, "Name", (object)"Close");
			__builder2.AddComponentParameter(39, "Title", (object)"Schliessen");
			__builder2.CloseComponent();
		});
		__builder.CloseComponent();
		// The grid is bound to zahlungenListe, and OnRowRenderHandler colours its rows.
		// OnStateInitHandler supplies the initial sort, selection is off, and it takes the
		// aggregates and columns defined below.
		__Blazor.A1TeilnehmerLibrary.Shared.Zahlungen.TypeInference.CreateTelerikGrid_0(__builder, 40, 41, OnRowRenderHandler, 42, zahlungenListe, 43, GridSelectionMode.None, 44, EventCallback.Factory.Create(this, (GridStateEventArgs<ZahlungViewModel> args) => OnStateInitHandler(args)), 45, false, 46, false, 47, delegate(RenderTreeBuilder __builder2)
		{
			// The Sum aggregates over Betrag, Forderung and Offen are what the FooterTemplate
			// contexts of those columns read as context.Sum.
			__builder2.OpenComponent<GridAggregate>(48);
			__builder2.AddComponentParameter(49, "Field", (object)"Betrag");
			__builder2.AddComponentParameter(50, "Aggregate", (object)GridAggregateType.Sum);
			__builder2.CloseComponent();
			__builder2.AddMarkupContent(51, "\r\n            ");
			__builder2.OpenComponent<GridAggregate>(52);
			__builder2.AddComponentParameter(53, "Field", (object)"Forderung");
			__builder2.AddComponentParameter(54, "Aggregate", (object)GridAggregateType.Sum);
			__builder2.CloseComponent();
			__builder2.AddMarkupContent(55, "\r\n            ");
			__builder2.OpenComponent<GridAggregate>(56);
			__builder2.AddComponentParameter(57, "Field", (object)"Offen");
			__builder2.AddComponentParameter(58, "Aggregate", (object)GridAggregateType.Sum);
			__builder2.CloseComponent();
		}, 59, delegate(RenderTreeBuilder __builder2)
		{
			__builder2.OpenComponent<GridColumn>(60);
			__builder2.AddComponentParameter(61, "Field", (object)"Datum");
			// With no settings loaded, the title falls back to "Fälligkeit", because the null case
			// defaults to true.
			__builder2.AddComponentParameter(62, "Title", (object)((zahlungsInformationen?.UseFaelligkeiten ?? true) ? "Fälligkeit" : "Datum"));
			__builder2.AddComponentParameter(63, "DisplayFormat", (object)"{0:dd.MM.yy}");
			__builder2.AddComponentParameter(64, "Width", (object)"90px");
			__builder2.CloseComponent();
			__builder2.AddMarkupContent(65, "\r\n            ");
			__builder2.OpenComponent<GridColumn>(66);
			__builder2.AddComponentParameter(67, "Field", (object)"Betrag");
			__builder2.AddComponentParameter(68, "Title", (object)"Gezahlt");
			__builder2.AddComponentParameter(69, "DisplayFormat", (object)"{0:C}");
			// A missing sum renders as zero through GetValueOrDefault, formatted as currency with
			// two decimals in the current culture.
			__builder2.AddAttribute(70, "FooterTemplate", (RenderFragment<FooterTemplateContext>)((FooterTemplateContext context) => delegate(RenderTreeBuilder __builder3)
			{
				__builder3.OpenElement(71, "b");
				__builder3.AddContent(72, context.Sum.GetValueOrDefault().ToString("C2"));
				__builder3.CloseElement();
			}));
			__builder2.CloseComponent();
			__builder2.AddMarkupContent(73, "\r\n            ");
			__builder2.OpenComponent<GridColumn>(74);
			__builder2.AddComponentParameter(75, "Field", (object)"Gebuehrart");
			__builder2.AddComponentParameter(76, "Title", (object)"Gebührart");
			// Gebührart shows from the medium breakpoint up, while Zahlform and Eingang appear
			// only from the large breakpoint up, which keeps narrow screens to the core columns.
			__builder2.AddComponentParameter(77, "Visible", (object)isMediumUp);
			__builder2.CloseComponent();
			__builder2.AddMarkupContent(78, "\r\n            ");
			__builder2.OpenComponent<GridColumn>(79);
			__builder2.AddComponentParameter(80, "Field", (object)"Zahlform");
			__builder2.AddComponentParameter(81, "Title", (object)"Zahlform");
			__builder2.AddComponentParameter(82, "Visible", (object)isLargeUp);
			__builder2.CloseComponent();
			__builder2.AddMarkupContent(83, "\r\n            ");
			__builder2.OpenComponent<GridColumn>(84);
			__builder2.AddComponentParameter(85, "Field", (object)"Forderung");
			__builder2.AddComponentParameter(86, "Title", (object)"Forderung");
			__builder2.AddComponentParameter(87, "DisplayFormat", (object)"{0:C}");
			__builder2.AddAttribute(88, "FooterTemplate", (RenderFragment<FooterTemplateContext>)((FooterTemplateContext context) => delegate(RenderTreeBuilder __builder3)
			{
				__builder3.OpenElement(89, "b");
				__builder3.AddContent(90, context.Sum.GetValueOrDefault().ToString("C2"));
				__builder3.CloseElement();
			}));
			__builder2.CloseComponent();
			__builder2.AddMarkupContent(91, "\r\n            ");
			__builder2.OpenComponent<GridColumn>(92);
			__builder2.AddComponentParameter(93, "Field", (object)"Eingang");
			__builder2.AddComponentParameter(94, "Title", (object)"Eingang");
			__builder2.AddComponentParameter(95, "DisplayFormat", (object)"{0:dd.MM.yyyy}");
			__builder2.AddComponentParameter(96, "Visible", (object)isLargeUp);
			__builder2.AddComponentParameter(97, "Width", (object)"110px");
			__builder2.CloseComponent();
			__builder2.AddMarkupContent(98, "\r\n            ");
			__builder2.OpenComponent<GridColumn>(99);
			__builder2.AddComponentParameter(100, "Field", (object)"Offen");
			__builder2.AddComponentParameter(101, "Title", (object)"Offen");
			__builder2.AddComponentParameter(102, "DisplayFormat", (object)"{0:C}");
			__builder2.AddAttribute(103, "FooterTemplate", (RenderFragment<FooterTemplateContext>)((FooterTemplateContext context) => delegate(RenderTreeBuilder __builder3)
			{
				__builder3.OpenElement(104, "b");
				__builder3.AddContent(105, context.Sum.GetValueOrDefault().ToString("C2"));
				__builder3.CloseElement();
			}));
			__builder2.CloseComponent();
			__builder2.AddMarkupContent(106, "\r\n            ");
			// This column is bound to Offen but uses a custom template as a PayPal button. It is
			// hidden, and left out of the column chooser, unless the loaded settings enable
			// PayPal; missing settings count as false.
			__builder2.OpenComponent<GridColumn>(107);
			__builder2.AddComponentParameter(108, "Field", (object)"Offen");
			__builder2.AddComponentParameter(109, "Width", (object)"40px");
			__builder2.AddComponentParameter(110, "Title", (object)"");
			__builder2.AddComponentParameter(111, "Visible", (object)(zahlungsInformationen?.UsePayPal ?? false));
			__builder2.AddComponentParameter(112, "ShowColumnChooser", (object)(zahlungsInformationen?.UsePayPal ?? false));
			__builder2.AddAttribute(113, "Template", (RenderFragment<object>)((object context) => delegate(RenderTreeBuilder __builder3)
			{
				// The template receives the row as object. A row that is not a ZahlungViewModel,
				// or whose open amount is 0, negative or null, gets an empty cell.
				ZahlungViewModel zahlungViewModel = context as ZahlungViewModel;
				if (zahlungViewModel != null && zahlungViewModel.Offen.GetValueOrDefault() > 0m)
				{
					__builder3.OpenElement(114, "div");
					__builder3.AddAttribute(115, "role", "button");
					// The lambda captures this row's model, so the click passes exactly the
					// clicked payment.
					__builder3.AddAttribute(116, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnZahlungPayPalClicked(zahlungViewModel)));
					__builder3.AddAttribute(117, "title", "PayPal");
					__builder3.AddAttribute(118, "class", "text-primary");
					__builder3.OpenComponent<FontAwesomeIcon>(119);
					__builder3.AddComponentParameter(120, "IconClass", (object)fontawesome.PayPal);
					__builder3.AddComponentParameter(121, "Size", (object)FontAwesomeIcon.IconSize.Large);
					__builder3.AddComponentParameter(122, "Title", (object)"PayPal");
					__builder3.CloseComponent();
					__builder3.CloseElement();
				}
			}));
			__builder2.CloseComponent();
		});
		__builder.AddMarkupContent(123, "\r\n    ");
		// Bank details are rendered from the same settings object and receive null if loading
		// those settings failed.
		__builder.OpenElement(124, "div");
		__builder.AddAttribute(125, "class", "m-2");
		__builder.OpenComponent<Bankverbindung>(126);
		__builder.AddComponentParameter(127, "ZahlungsInformationen", (object)zahlungsInformationen);
		__builder.CloseComponent();
		__builder.CloseElement();
	}

	/// <summary>
	/// Loaded settings that switch between the due-date and date headings, enable the PayPal column
	/// and feed Bankverbindung. The value stays null until a successful load.
	/// </summary>
	private ZahlungsInformationenViewModel zahlungsInformationen { get; set; }

	private List<ZahlungViewModel> zahlungenListe { get; set; }

	private bool isLoading { get; set; }

	private bool isSmallDown { get; set; }

	private bool isMediumUp { get; set; }

	private bool isLargeUp { get; set; }

	/// <summary>
	/// Bound to the dialog's Visible. Setting it to true opens the dialog and setting it to false
	/// closes it.
	/// </summary>
	private bool payPalWindowVisible { get; set; }

	/// <summary>
	/// The payment being paid through PayPal. It is the same instance held in zahlungenListe, so
	/// changes made in OnPaypalPayed show up in the grid row.
	/// </summary>
	private ZahlungViewModel currentZahlung { get; set; }

	[Inject]
	private IJSRuntime jsRuntime { get; set; }

	/// <summary>
	/// Blazor renders once this awaits, so the skeleton appears immediately and is replaced when
	/// loading finishes.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		await LoadZahlungen();
	}

	private async Task LoadZahlungen()
	{
		// This is set before the first await so that the render Blazor performs while the requests
		// run already shows the skeleton.
		isLoading = true;
		(HttpResponseMessage, List<ZahlungViewModel>) tuple = await teilnehmerService.GetZahlungen(baseTeilnehmer);
		(var item, var item2) = tuple;
		HttpResponseMessage httpResponseMessage = item;
		List<ZahlungViewModel> list = item2;
		// On failure the list keeps its previous value, which is null on the first load, and an
		// error dialog is awaited before the settings are requested.
		if (httpResponseMessage.IsSuccessStatusCode)
		{
			zahlungenListe = list;
		}
		else
		{
			await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
		}
		(HttpResponseMessage, ZahlungsInformationenViewModel) tuple2 = await teilnehmerService.GetZahlungsInformationen(baseTeilnehmer);
		(item, var item3) = tuple2;
		HttpResponseMessage httpResponseMessage2 = item;
		ZahlungsInformationenViewModel zahlungsInformationenViewModel = item3;
		// The settings request runs after the payment request, not in parallel. A failure leaves
		// zahlungsInformationen unchanged and shows the same error dialog.
		if (httpResponseMessage2.IsSuccessStatusCode)
		{
			zahlungsInformationen = zahlungsInformationenViewModel;
		}
		else
		{
			await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
		}
		// This is reset after both requests, including failed ones, so the page never stays stuck
		// on the skeleton.
		isLoading = false;
	}

	public void OnRowRenderHandler(GridRowRenderEventArgs args)
	{
		if (args.Item is ZahlungViewModel model)
		{
			// Rows with Offen of 0 or less are green. Open rows with FirstAbgelaufen set are
			// amber, and all others have no class. A null Offen fails both comparisons and gets no
			// class.
			args.Class = model.Offen <= 0m ? "text-success" : (model.Offen > 0m && model.FirstAbgelaufen ? "text-warning" : "");
		}
	}

	private async Task OnStateInitHandler(GridStateEventArgs<ZahlungViewModel> args)
	{
		// This replaces the grid's initial state with a single ascending sort on Datum, so the
		// oldest entries come first. There is nothing to await, so it completes synchronously.
		args.GridState = new GridState<ZahlungViewModel>
		{
			SortDescriptors = new List<Telerik.DataSource.SortDescriptor>
			{
				new Telerik.DataSource.SortDescriptor
				{
					Member = "Datum",
					SortDirection = Telerik.DataSource.ListSortDirection.Ascending
				}
			}
		};
	}

	/// <summary>
	/// Opens the dialog for the clicked payment and starts the script-side PayPal button. The steps
	/// are ordered so the dialog body and its container exist before the script is called.
	/// </summary>
	private async Task OnZahlungPayPalClicked(ZahlungViewModel item)
	{
		// This repeats the template's open-amount check. A null Offen compares false and does
		// nothing.
		if (item != null && item.Offen > 0m)
		{
			payPalWindowVisible = true;
			currentZahlung = item;
			// Goes through InvokeAsync so the render runs on the renderer's context. It is
			// requested before the script calls below.
			await InvokeAsync(StateHasChanged);
			// Hands the script a reference to this instance so it can call OnPaypalPayed later.
			await jsRuntime.InvokeVoidAsync("GLOBAL.SetDotnetReference", DotNetObjectReference.Create(this));
			// The amount is formatted with at most two decimals, and any decimal comma is replaced
			// by a dot. For example, 12.50 becomes "12,5" in a comma culture and is sent as
			// "12.5", while 100 becomes "100". The last argument is the name this component
			// exposes through JSInvokable.
			await jsRuntime.InvokeVoidAsync("paypalButton", currentZahlung.Offen.Value.ToString("0.##").Replace(",", "."), $"Zahlung {item.ZahlungID}", "OnPaypalPayed");
		}
	}

	/// <summary>
	/// Called from the script by the name registered in JSInvokable. It uses the payment stored in
	/// currentZahlung by the preceding click.
	/// </summary>
	[JSInvokable("OnPaypalPayed")]
	public async Task OnPaypalPayed()
	{
		(HttpResponseMessage, ZahlungViewModel) tuple = await teilnehmerService.PayedByPaypal(currentZahlung);
		(var item, var item2) = tuple;
		HttpResponseMessage item3 = item;
		ZahlungViewModel zahlungViewModel = item2;
		if (item3.IsSuccessStatusCode)
		{
			// Betrag, Datum and ZahlungID from the server are copied into the existing instance,
			// so the grid row shows them without reloading the list.
			currentZahlung.Betrag = zahlungViewModel.Betrag;
			currentZahlung.Datum = zahlungViewModel.Datum;
			currentZahlung.ZahlungID = zahlungViewModel.ZahlungID;
			await Dialogs.AlertAsync("Die Zahlung wurde erfolgreich per PayPal beglichen.", "Zahlung erfolgreich");
		}
		else
		{
			await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
		}
		// The dialog closes whether or not the server call succeeded. Since this method runs from
		// a script call, the render is requested through InvokeAsync.
		payPalWindowVisible = false;
		await InvokeAsync(StateHasChanged);
	}
}

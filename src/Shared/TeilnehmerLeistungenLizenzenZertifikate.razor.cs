/*
 * Shows a participant's achievements in a sortable, unpaged grid with a legend underneath, and
 * adapts columns and layout to the browser width. Three media queries store breakpoint flags
 * whenever a breakpoint is crossed, and computed properties read those flags on the next render to
 * set the Titel width, the Typ column's visibility and the legend's orientation.
 * OnRowRenderHandler colours rows by their pass state and marks rows that have no attempts.
 * Expanding a row shows its attempts through TeilnehmerVersuche, and OnStateInitHandler sets the
 * grid's starting sort.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

public class TeilnehmerLeistungenLizenzenZertifikate : TeilnehmerComponentBaseClass
{
    [Parameter, EditorRequired]
    public List<TeilnehmerLeistung> Leistungen {  get; set; }
    [Parameter, EditorRequired]
    public Lernzielform Lernzielform { get; set; }
    [Parameter]
    public DateTime DatumVon { get; set; }
    [Parameter]
    public EventCallback<object> OnDateValueChanged { get; set; }
    /// <summary>
    /// All three flags are false until the media queries report, so the first render uses the
    /// narrow layout: Titel is fixed at 180px and the legend is stacked vertically.
    /// </summary>
    bool IsLargeUp { get; set; } = false;
    bool IsMediumDown { get; set; } = false;
    bool IsSmallDown { get; set; } = false;

    /// <summary>
    /// The Typ column is shown only when the screen is above the small breakpoint and campusRolle
    /// is Tn or Admin; any other role hides it at every width.
    /// </summary>
    private bool IsTypVisible => !IsSmallDown && (campusRolle == CampusRolle.Tn || campusRolle == CampusRolle.Admin);
    private bool IsTeilnehmerVisible => !IsSmallDown && (campusRolle == CampusRolle.Tn || campusRolle == CampusRolle.Admin);
    /// <summary>
    /// An empty width leaves the column unsized on large screens, while anything narrower pins
    /// Titel to 180px.
    /// </summary>
    private string TitelWidth => !IsLargeUp ? "180px" : "";

    /// <summary>
    /// The render tree is built by hand, so each sequence number must stay unique and fixed to its
    /// position for diffing to work. BuildGridColumns uses 24–54 and the detail template uses
    /// 55–57, which continues the numbering from this method.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikMediaQuery>(0);
        builder.AddAttribute(1, "Media", WindowBreakPoints.LargeUp);
        // The callback is created with this as its receiver, so setting the flag also makes this
        // component re-render with the new layout.
        builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, (bool matches) => { IsLargeUp = matches; }));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n");

        builder.OpenComponent<TelerikMediaQuery>(4);
        builder.AddAttribute(5, "Media", WindowBreakPoints.MediumDown);
        builder.AddAttribute(6, "OnChange", EventCallback.Factory.Create<bool>(this, (bool matches) => { IsMediumDown = matches; }));
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\r\n");

        builder.OpenComponent<TelerikMediaQuery>(8);
        builder.AddAttribute(9, "Media", WindowBreakPoints.SmallDown);
        builder.AddAttribute(10, "OnChange", EventCallback.Factory.Create<bool>(this, (bool matches) => { IsSmallDown = matches; }));
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\r\n");

        builder.OpenComponent<TelerikTooltip>(12);
        // The selector targets i[title] elements inside the grid's CSS class set below, so the two
        // class strings must match for the tooltips to appear.
        builder.AddAttribute(13, "TargetSelector", ".teilnehmerleistungen-zertifikate i[title]");
        builder.CloseComponent();
        builder.AddMarkupContent(14, "\r\n");

        builder.OpenComponent<TelerikGrid<TeilnehmerLeistung>>(15);
        builder.AddAttribute(16, "Data", Leistungen);
        // OnRowRender takes a plain Action, so the handler has to finish its work synchronously.
        builder.AddAttribute(17, "OnRowRender", new Action<GridRowRenderEventArgs>(OnRowRenderHandler));
        builder.AddAttribute(18, "Sortable", true);
        builder.AddAttribute(19, "Pageable", false);
        builder.AddAttribute(20, "Resizable", true);
        builder.AddAttribute(21, "Class", "teilnehmerleistungen-zertifikate");
        builder.AddAttribute(22, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<TeilnehmerLeistung>>(this, OnStateInitHandler));
        builder.AddAttribute(23, "GridColumns", (RenderFragment)BuildGridColumns);
        // The null check skips the detail body, rendering an empty detail area instead of passing
        // a missing item to TeilnehmerVersuche.
        builder.AddAttribute(55, "DetailTemplate", (RenderFragment<TeilnehmerLeistung>)(context => detail =>
        {
            if (context != null)
            {
                detail.OpenComponent<TeilnehmerVersuche>(56);
                detail.AddAttribute(57, "Versuche", context.Versuche);
                detail.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(58, "\r\n");

        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "mt-2");
        builder.OpenComponent<InfoBox>(61);
        builder.AddAttribute(62, "InfoIconText", "Legende");
        builder.AddAttribute(63, "TexteType", A1TexteType.Legende);
        builder.AddAttribute(64, "ShowIcon", false);
        // Only the outer InfoBox switches orientation with IsLargeUp; the inner stack of legend
        // entries always stays horizontal.
        builder.AddAttribute(65, "StackLayoutOrientation", !IsLargeUp ? StackLayoutOrientation.Vertical : StackLayoutOrientation.Horizontal);
        builder.AddAttribute(66, "Content", (RenderFragment)(content =>
        {
            content.OpenComponent<TelerikStackLayout>(67);
            content.AddAttribute(68, "Orientation", StackLayoutOrientation.Horizontal);
            content.AddAttribute(69, "HorizontalAlign", StackLayoutHorizontalAlign.Left);
            content.AddAttribute(70, "Spacing", "4px");
            content.AddAttribute(71, "ChildContent", (RenderFragment)(legend =>
            {
                legend.OpenElement(72, "div");
                legend.OpenComponent<FontAwesomeIcon>(73);
                legend.AddAttribute(74, "IconClass", fontawesome.Bestanden);
                legend.AddAttribute(75, "MarginEnd", (int?)1);
                legend.AddAttribute(76, "Title", "Bestanden");
                legend.CloseComponent();
                // The leading space inside the span separates the label text from the icon before
                // it.
                legend.AddMarkupContent(77, "<span class=\"fst-italic\"> Bestanden</span>");
                legend.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildGridColumns(RenderTreeBuilder columns)
    {
        columns.OpenComponent<GridColumn>(24);
        columns.AddAttribute(25, "Field", "Titel");
        columns.AddAttribute(26, "Title", "Titel");
        columns.AddAttribute(27, "Width", TitelWidth);
        columns.CloseComponent();
        columns.AddMarkupContent(28, "\r\n        ");

        columns.OpenComponent<GridColumn>(29);
        columns.AddAttribute(30, "Field", "Typ");
        columns.AddAttribute(31, "Title", "Typ");
        columns.AddAttribute(32, "Width", "180px");
        columns.AddAttribute(33, "FilterMenuType", (FilterMenuType?)FilterMenuType.CheckBoxList);
        // Visible takes a nullable bool, hence the cast. VisibleInColumnChooser uses the same
        // flag, so a hidden Typ column cannot be brought back through the column chooser.
        columns.AddAttribute(34, "Visible", (bool?)IsTypVisible);
        columns.AddAttribute(35, "VisibleInColumnChooser", IsTypVisible);
        columns.CloseComponent();
        columns.AddMarkupContent(36, "\r\n        ");

        columns.OpenComponent<GridColumn>(37);
        columns.AddAttribute(38, "Field", "Bestanden");
        columns.AddAttribute(39, "Title", "Bestanden");
        columns.AddAttribute(40, "Width", "80px");
        columns.AddAttribute(41, "TextAlign", (ColumnTextAlign?)ColumnTextAlign.Center);
        columns.AddAttribute(42, "HeaderTemplate", (RenderFragment)(header =>
        {
            header.OpenElement(43, "div");
            header.AddAttribute(44, "class", "justify-content-center");
            header.OpenComponent<FontAwesomeIcon>(45);
            header.AddAttribute(46, "IconClass", fontawesome.Bestanden);
            header.AddAttribute(47, "Title", "Bestanden");
            header.CloseComponent();
            header.CloseElement();
        }));
        // The cell context arrives as object and is pattern-matched. Bestanden is checked first,
        // so an item with both flags set shows the pass icon, and an item with neither flag gets
        // an empty cell.
        columns.AddAttribute(48, "Template", (RenderFragment<object>)(context => cell =>
        {
            if (context is TeilnehmerLeistung leistung)
            {
                if (leistung.Bestanden)
                {
                    cell.OpenComponent<FontAwesomeIcon>(49);
                    cell.AddAttribute(50, "IconClass", fontawesome.Bestanden);
                    cell.AddAttribute(51, "Title", "Bestanden");
                    cell.CloseComponent();
                }
                else if (leistung.NichtBestanden)
                {
                    cell.OpenComponent<FontAwesomeIcon>(52);
                    cell.AddAttribute(53, "IconClass", fontawesome.NichtBestanden);
                    cell.AddAttribute(54, "Title", "Nicht bestanden");
                    cell.CloseComponent();
                }
            }
        }));
        columns.CloseComponent();
    }

    /// <summary>
    /// The handler builds the row's CSS class. A pass gives k-text-success and a fail gives
    /// k-text-error, with Bestanden taking precedence. For example, a passed item with no attempts
    /// ends up with "k-text-success no-children".
    /// </summary>
    public void OnRowRenderHandler(GridRowRenderEventArgs args)
    {
        if (args.Item is TeilnehmerLeistung tl)
        {
            if (tl.Bestanden) 
            {
                args.Class = "k-text-success";
            } 
            else if (tl.NichtBestanden)
            {
                args.Class = "k-text-error";
            }
            if (!tl.Versuche.Any())
            {
                // The leading space keeps the class separate when a colour was set. When no colour
                // was set, Class is null, and concatenation gives " no-children", which is still a
                // usable class list.
                args.Class += " no-children";
            }
        }
    }

    /// <summary>
    /// The grid calls this once when it initialises its state. The descriptor sorts by the Titel
    /// member ascending, and because the grid is Sortable, the user can change this order
    /// afterwards.
    /// </summary>
    async Task OnStateInitHandler(GridStateEventArgs<TeilnehmerLeistung> args)
    {
        // Only SortDescriptors is filled in, so paging, grouping and filters start from the grid's
        // defaults.
        var gridState = new GridState<TeilnehmerLeistung>
        {
            SortDescriptors = new List<Telerik.DataSource.SortDescriptor>() {
                new Telerik.DataSource.SortDescriptor { Member = "Titel", SortDirection = Telerik.DataSource.ListSortDirection.Ascending }
            }
        };

        args.GridState = gridState;
    }
}

/*
 * Renders a participant's module list as a Blazor component whose markup is built by hand in
 * BuildRenderTree: a Telerik grid of modules, an optional semester chip filter, a grade info box,
 * and two overlays, one for a Praxisbericht editor and one for a module evaluation.
 * OnInitializedAsync loads the modules through the service, plus an average grade for Hochschule
 * courses, and derives display flags from them. The render helpers combine those flags with
 * breakpoint flags that media queries keep up to date. Cell buttons set shared state (editor URL,
 * selected module id, visibility flags) that the next render turns into the editor view or the
 * evaluation window, and the completion handlers then patch the loaded module in place.
 */
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.DataSource;
using Telerik.FontIcons;
using Telerik.SvgIcons;

namespace A1TeilnehmerLibrary.Shared;

/// <summary>
/// Component with no markup file. All output comes from the BuildRenderTree override below, and it
/// reads participant context (isHochschule, campusRolle, CampusTeilnehmer, teilnehmerService and
/// others) from the base class.
/// </summary>
public class TeilnehmerModuleList: Classes.TeilnehmerComponentBaseClass
{
    [Parameter]
    public int GridRowHeight { get; set; } = 60;

    [Parameter]
    public EventCallback<object> OnDateValueChanged { get; set; }

    /// <summary>
    /// Raised with the clicked module, but only for modules that are not Anerkannt. Clicks on
    /// Anerkannt modules show a notification instead.
    /// </summary>
    [Parameter]
    public EventCallback<TeilnehmerModulBaseViewModel> OnTeilnehmermodulRowClicked { get; set; }

    private string LoaderText { get; set; } = "Lade Module";
    /// <summary>
    /// Filled by the reference capture in BuildRenderTree. It stays null until the first render,
    /// which is why callers use the null-conditional operator.
    /// </summary>
    private TelerikNotification NotificationComponent { get; set; }
    private TelerikChipList<ChipModel> ChipListComponent { get; set; }
    /// <summary>
    /// Captured from the rendered grid. OnChipListSelectedItemsChanged reads its state and writes
    /// it back through this reference.
    /// </summary>
    public TelerikGrid<TeilnehmerModulBaseViewModel> Grid { get; set; }
    public List<string> Semester { get; set; }
    /// <summary>
    /// Null until the first successful load. OnInitializedAsync uses that null to decide whether to
    /// load, and BuildRenderTree renders no grid while it is null or empty.
    /// </summary>
    private List<TeilnehmerModulBaseViewModel> teilnehmerModuleListe { get; set; }
    /// <summary>
    /// This and the next two flags are derived once per load from the module list. They decide
    /// whether the Praxisbericht, evaluation and Angerechnet columns appear at all.
    /// </summary>
    private bool hasPraxisberichte { get; set; }
    private bool HasOffeneModulEvaluationen { get; set; }
    private bool HasAnerkannteModule { get; set; }
    /// <summary>
    /// When true, BuildRenderTree renders only the editor view and returns before the skeleton,
    /// chips and grid.
    /// </summary>
    private bool showPraxisberichtWindow { get; set; }
    private bool showModulEvaluationWindow { get; set; }
    /// <summary>
    /// Module whose evaluation is open in the window. It is set before the window opens and cleared
    /// after the evaluation finishes.
    /// </summary>
    private Guid? selectedModulId { get; set; }
    private IEnumerable<ChipModel> ChipList { get; set; } = new List<ChipModel>();
    private IEnumerable<ChipModel> ChipListSelectedItems { get; set; } = new List<ChipModel>();
    /// <summary>
    /// True for the whole duration of LoadTeilnehmermodule, so the skeleton replaces the grid while
    /// data is fetched.
    /// </summary>
    private bool isLoading { get; set; }
    /// <summary>
    /// Breakpoint flags, each written by its own TelerikMediaQuery OnChange callback. Their values
    /// are whatever the last callback reported.
    /// </summary>
    private bool isSmallDown { get; set; }
    private bool isLargeUp { get; set; }
    private bool isLargeDown { get; set; }
    private bool isExtraLarge { get; set; }
    private bool isExtraExtraLarge { get; set; }
    /// <summary>
    /// URL of the report currently open in the editor. OnDokumentEingereicht also uses it to find
    /// the matching module.
    /// </summary>
    private string PraxisberichtEditorUrl { get; set; } = "";
    /// <summary>
    /// Title columns get a fixed 200px width below the extra-extra-large breakpoint. At that
    /// breakpoint an empty width string is passed instead of a fixed value.
    /// </summary>
    private string ColTitelWidth
    {
        get
        {
            if(!isExtraExtraLarge)
            {
                return "200px";
            }

            return "";
        }
    }

    /// <summary>
    /// Average grade returned by the server, not computed here. It stays null for non-Hochschule
    /// courses or when the request fails, and the info box and footer then print nothing after the
    /// Ø sign.
    /// </summary>
    private decimal? durchschnittsnote { get; set; }

    /// <summary>
    /// Certificate icons appear only when the platform setting equals "IST". A null AppSettings
    /// yields false.
    /// </summary>
    private bool showAbschlussIcons
    {
        get
        {
            return AppSettings?.Plattform == "IST";
        }
    }

    private string stateStorageKey = "TeilnehmerModuleListGridStateKey";
    private string selectedSemesterStorageKey = "TeilnehmerModuleListSelectedSemesterStateKey";

    /// <summary>
    /// Render order matters: media queries, the notification and the evaluation window are emitted
    /// before any early return, so breakpoints keep updating and the window stays mountable while
    /// the editor or the skeleton is shown.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        AddMediaQuery(builder, 0, WindowBreakPoints.SmallDown, matches => isSmallDown = matches);
        AddMediaQuery(builder, 1, WindowBreakPoints.LargeUp, matches => isLargeUp = matches);
        AddMediaQuery(builder, 2, WindowBreakPoints.LargeDown, matches => isLargeDown = matches);
        AddMediaQuery(builder, 3, WindowBreakPoints.ExtraLarge, matches => isExtraLarge = matches);
        AddMediaQuery(builder, 4, WindowBreakPoints.ExtraExtraLarge, matches => isExtraExtraLarge = matches);

        builder.OpenComponent<TelerikNotification>(5);
        builder.AddComponentParameter(6, "AnimationType", AnimationType.SlideLeft);
        builder.AddComponentParameter(7, "AnimationDuration", 500);
        builder.AddComponentParameter(8, "HorizontalPosition", NotificationHorizontalPosition.Center);
        builder.AddComponentParameter(9, "VerticalPosition", NotificationVerticalPosition.Top);
        builder.AddComponentReferenceCapture(10, reference => NotificationComponent = (TelerikNotification)reference);
        builder.CloseComponent();

        // The window is always in the tree. Its Visible parameter, not this call, decides whether
        // it appears.
        AddModulEvaluationWindow(builder, 11);

        // While the editor is open the list is not rendered at all. Closing the editor therefore
        // re-creates the grid, and the grid runs OnStateInit again.
        if (showPraxisberichtWindow)
        {
            AddPraxisberichtEditor(builder, 12);
            return;
        }

        if (isLoading)
        {
            builder.OpenComponent<GridSkeleton>(13);
            builder.CloseComponent();
            return;
        }

        // The semester chips are offered only to Hochschule participants. Their selection drives a
        // grid filter rather than filtering the list directly.
        if (isHochschule)
        {
            builder.OpenComponent<TelerikChipList<ChipModel>>(14);
            builder.AddComponentParameter(15, "TextField", "Text");
            builder.AddComponentParameter(16, "Data", ChipList);
            builder.AddComponentParameter(17, "Class", "mb-2");
            builder.AddComponentParameter(18, "Removable", false);
            builder.AddComponentParameter(19, "SelectionMode", ChipListSelectionMode.Multiple);
            builder.AddComponentParameter(20, "SelectedItems", ChipListSelectedItems);
            // Selection changes are routed through OnChipListSelectedItemsChanged, which rebuilds
            // the grid's Semester filter from the newly selected chips.
            builder.AddComponentParameter(21, "SelectedItemsChanged", EventCallback.Factory.Create<IEnumerable<ChipModel>>(this, selectedItems => OnChipListSelectedItemsChanged(selectedItems)));
            builder.AddComponentReferenceCapture(22, reference => ChipListComponent = (TelerikChipList<ChipModel>)reference);
            builder.CloseComponent();
        }

        if (teilnehmerModuleListe?.Any() == true)
        {
            // Below the large breakpoint the Note and ECTS columns are hidden, so the average and
            // ECTS sum move into this info box above the grid.
            if (isHochschule && !isLargeUp)
            {
                AddNotenInfoBox(builder, 23);
            }

            AddModuleGrid(builder, 24);
        }
    }

    /// <summary>
    /// Each helper opens its own region. That gives it a fresh sequence-number space starting at 0,
    /// so the helpers can be reused at several positions without their sequence numbers colliding.
    /// </summary>
    private void AddMediaQuery(RenderTreeBuilder builder, int sequence, string media, Action<bool> onChange)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TelerikMediaQuery>(0);
        builder.AddComponentParameter(1, "Media", media);
        // Because the callback is created with this as receiver, each breakpoint change sets the
        // flag and then re-renders the component, so columns and layouts switch at once.
        builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, onChange));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Modal evaluation window. It opens in default size only at extra-extra-large width and is
    /// maximized on anything smaller.
    /// </summary>
    private void AddModulEvaluationWindow(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TelerikWindow>(0);
        builder.AddComponentParameter(1, "Centered", true);
        builder.AddComponentParameter(2, "CloseOnOverlayClick", false);
        builder.AddComponentParameter(3, "Modal", true);
        builder.AddComponentParameter(4, "Size", "lg");
        builder.AddComponentParameter(5, "State", isExtraExtraLarge ? WindowState.Default : WindowState.Maximized);
        builder.AddComponentParameter(6, "Visible", showModulEvaluationWindow);
        // Keeps showModulEvaluationWindow in sync when the user closes the window with its own
        // Close action.
        builder.AddComponentParameter(7, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => showModulEvaluationWindow = visible));
        builder.AddAttribute(8, "WindowTitle", (RenderFragment)(title => title.AddMarkupContent(9, "<span>Modulevaluation</span>")));
        builder.AddAttribute(10, "WindowActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<WindowAction>(11);
            actions.AddComponentParameter(12, "Name", "Maximize");
            actions.AddComponentParameter(13, "Title", "Maximieren");
            actions.CloseComponent();
            actions.OpenComponent<WindowAction>(14);
            actions.AddComponentParameter(15, "Name", "Close");
            actions.AddComponentParameter(16, "Title", "Schliessen");
            actions.CloseComponent();
        }));
        builder.AddAttribute(17, "WindowContent", (RenderFragment)(content =>
        {
            // Passes CampusTeilnehmer down as a cascading value named "Teilnehmer", so the
            // evaluation component receives the participant without an explicit parameter.
            content.OpenComponent<CascadingValue<CampusTeilnehmerViewModel>>(18);
            content.AddComponentParameter(19, "Name", "Teilnehmer");
            content.AddComponentParameter(20, "Value", CampusTeilnehmer);
            content.AddAttribute(21, "ChildContent", (RenderFragment)(evaluation =>
            {
                evaluation.OpenComponent<ModulEvaluation>(22);
                evaluation.AddComponentParameter(23, "OnModulEvaluationFinished", EventCallback.Factory.Create<TeilnehmerModulEvaluationViewModel>(this, OnModulEvaluationFinishedHandler));
                // Reads selectedModulId at render time. OnStartModulEvaluationClickedHandler must
                // set the id before the window becomes visible.
                evaluation.AddComponentParameter(24, "ModulId", selectedModulId);
                evaluation.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Full-page editor view: a header bar with a close button above an OnlineEditor pointed at
    /// PraxisberichtEditorUrl.
    /// </summary>
    private void AddPraxisberichtEditor(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TelerikStackLayout>(0);
        builder.AddComponentParameter(1, "Orientation", StackLayoutOrientation.Vertical);
        builder.AddComponentParameter(2, "VerticalAlign", StackLayoutVerticalAlign.Center);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(4, "div");
            content.OpenComponent<TelerikStackLayout>(5);
            content.AddComponentParameter(6, "Orientation", StackLayoutOrientation.Horizontal);
            content.AddComponentParameter(7, "Class", "border bg-white p-2 mb-2");
            content.AddComponentParameter(8, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
            content.AddComponentParameter(9, "Width", "100%");
            content.AddAttribute(10, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(11, "div");
                header.AddAttribute(12, "class", "fs-md-5 k-text-primary text-truncate");
                header.AddAttribute(13, "style", "min-width:220px;");
                header.OpenComponent<FontAwesomeIcon>(14);
                header.AddComponentParameter(15, "IconClass", fontawesome.Praxisberichte);
                header.AddComponentParameter(16, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Large);
                header.AddComponentParameter(17, "MarginEnd", (int?)2);
                header.AddComponentParameter(18, "Title", "Praxisbericht");
                header.CloseComponent();
                header.AddContent(19, " Praxisbericht");
                header.CloseElement();

                header.OpenElement(20, "div");
                header.AddAttribute(21, "style", "width:40px;");
                header.OpenElement(22, "div");
                header.AddAttribute(23, "class", "float-end");
                header.OpenComponent<TelerikButton>(24);
                header.AddComponentParameter(25, "FillMode", "solid");
                header.AddComponentParameter(26, "Icon", (object)fontawesome.X);
                header.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClosePraxisbericht));
                header.CloseComponent();
                header.CloseElement();
                header.CloseElement();
            }));
            content.CloseComponent();
            content.CloseElement();

            content.OpenElement(28, "div");
            // On small screens the editor takes 100% of its container. Otherwise it fills the
            // viewport height minus 150px, which leaves room for the header bar.
            content.AddAttribute(29, "style", "height:" + (isSmallDown ? "100% " : "calc(100vh - 150px)") + ";");
            content.OpenComponent<OnlineEditor>(30);
            content.AddComponentParameter(31, "OnlineEditorUrl", PraxisberichtEditorUrl);
            content.AddComponentParameter(32, "OnDokumentEingereicht", EventCallback.Factory.Create(this, OnDokumentEingereicht));
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();
        // This style block exists only while the editor view is rendered. It hides elements with
        // the header, menubar and titlebar classes during that time, and they return as soon as
        // the view is left.
        builder.AddMarkupContent(33, "<style>\r\n        .header {\r\n            display: none;\r\n        }\r\n\r\n        .menubar {\r\n            display: none;\r\n        }\r\n\r\n        .titlebar {\r\n            display: none;\r\n        }\r\n    </style>");
        builder.CloseRegion();
    }

    /// <summary>
    /// Compact summary for narrow layouts showing the server average (one decimal) and the sum of
    /// Punkte across all loaded modules, not only the filtered ones.
    /// </summary>
    private void AddNotenInfoBox(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "my-1");
        builder.OpenComponent<InfoBox>(2);
        builder.AddComponentParameter(3, "TexteType", A1TexteType.TeilnehmerModule);
        builder.AddComponentParameter(4, "StackLayoutOrientation", StackLayoutOrientation.Vertical);
        builder.AddComponentParameter(5, "ShowIcon", false);
        builder.AddAttribute(6, "Content", (RenderFragment)(content =>
        {
            content.OpenComponent<TelerikStackLayout>(7);
            content.AddComponentParameter(8, "Orientation", StackLayoutOrientation.Vertical);
            content.AddComponentParameter(9, "Spacing", "3px");
            content.AddComponentParameter(10, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
            content.AddComponentParameter(11, "Width", "100%");
            content.AddComponentParameter(12, "Class", "small");
            content.AddAttribute(13, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenElement(14, "div");
                stack.AddAttribute(15, "title", "Berechnete Durchschnittsnote");
                stack.AddContent(16, "Berechneter Durchschnitt: ");
                stack.OpenElement(17, "span");
                stack.AddAttribute(18, "class", "fw-bolder");
                stack.AddContent(19, "Ø ");
                stack.AddContent(20, durchschnittsnote?.ToString("N1"));
                stack.CloseElement();
                stack.CloseElement();

                stack.OpenElement(21, "div");
                stack.AddAttribute(22, "title", "ECTS");
                stack.AddContent(23, "ECTS: ");
                stack.OpenElement(24, "span");
                stack.AddAttribute(25, "class", "fw-bolder");
                stack.AddContent(26, "Σ ");
                // Summing over the whole list: three modules worth 5, 5 and 10 Punkte show "Σ 20"
                // whatever the current grid filter.
                stack.AddContent(27, (object)teilnehmerModuleListe?.Sum(t => t.Punkte));
                stack.CloseElement();
                stack.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// FilterMode None hides the per-column filter UI. Rows are narrowed only through grid state
    /// (the semester chips) and the toolbar search box.
    /// </summary>
    private void AddModuleGrid(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TelerikGrid<TeilnehmerModulBaseViewModel>>(0);
        builder.AddComponentParameter(1, "Class", "pointer");
        builder.AddComponentParameter(2, "Data", teilnehmerModuleListe);
        builder.AddComponentParameter(3, "FilterMode", GridFilterMode.None);
        builder.AddComponentParameter(4, "FilterMenuType", FilterMenuType.CheckBoxList);
        builder.AddComponentParameter(5, "OnRowClick", EventCallback.Factory.Create<GridRowClickEventArgs>(this, OnRowClickHandler));
        // OnRowRender is a plain Action rather than an EventCallback, so adding a row class does
        // not trigger an extra render of this component.
        builder.AddComponentParameter(6, "OnRowRender", (Action<GridRowRenderEventArgs>)OnRowRenderHandler);
        // OnStateInit supplies the initial sort each time the grid is created, including after the
        // editor view closes.
        builder.AddComponentParameter(7, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<TeilnehmerModulBaseViewModel>>(this, OnStateInit));
        builder.AddComponentParameter(8, "Pageable", false);
        builder.AddComponentParameter(9, "Resizable", true);
        builder.AddComponentParameter(10, "SelectionMode", GridSelectionMode.Single);
        builder.AddComponentParameter(11, "ShowColumnMenu", false);
        builder.AddComponentParameter(12, "Size", "md");
        builder.AddComponentParameter(13, "Sortable", true);
        builder.AddComponentParameter(14, "SortMode", SortMode.Single);
        builder.AddAttribute(15, "GridToolBarTemplate", (RenderFragment)AddGridToolBar);
        builder.AddAttribute(16, "GridColumns", (RenderFragment)AddGridColumns);
        builder.AddAttribute(17, "GridAggregates", (RenderFragment)AddGridAggregates);
        builder.AddComponentReferenceCapture(18, reference => Grid = (TelerikGrid<TeilnehmerModulBaseViewModel>)reference);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void AddGridToolBar(RenderTreeBuilder toolbar)
    {
        toolbar.AddMarkupContent(0, "<span class=\"k-toolbar-spacer\"></span>");
        toolbar.OpenComponent<GridSearchBox>(1);
        toolbar.AddComponentParameter(2, "DebounceDelay", 200);
        toolbar.AddComponentParameter(3, "Width", "200px");
        toolbar.AddComponentParameter(4, "Placeholder", "Modul suchen");
        toolbar.CloseComponent();
    }

    /// <summary>
    /// Declares a Sum aggregate on Punkte. The ECTS column footer reads it as context.Sum, and that
    /// sum respects the grid's current filter.
    /// </summary>
    private void AddGridAggregates(RenderTreeBuilder aggregates)
    {
        aggregates.OpenComponent<GridAggregate>(0);
        aggregates.AddComponentParameter(1, "Field", "Punkte");
        aggregates.AddComponentParameter(2, "Aggregate", GridAggregateType.Sum);
        aggregates.CloseComponent();
    }

    /// <summary>
    /// Several fields get two columns with opposite Visible conditions, so exactly one of each pair
    /// shows per breakpoint or participant type. Examples are ModulStartDatum as a date or as
    /// semester text, and ModulTitel as a full column or a compact card.
    /// </summary>
    private void AddGridColumns(RenderTreeBuilder columns)
    {
        // The expiry-date column is shown only if at least one loaded module is an
        // IsZyklischesModul.
        var hasZyklischeModule = teilnehmerModuleListe?.Any(a => a.IsZyklischesModul) == true;

        columns.OpenComponent<GridColumn>(0);
        columns.AddComponentParameter(1, "Field", "ModulStartDatum");
        columns.AddComponentParameter(2, "Title", "Freigeschaltet ab");
        columns.AddComponentParameter(3, "DisplayFormat", "{0:d}");
        columns.AddComponentParameter(4, "Width", "180px");
        columns.AddComponentParameter(5, "Visible", (bool?)(!isHochschule && isLargeUp));
        columns.AddComponentParameter(6, "VisibleInColumnChooser", !isHochschule);
        columns.AddComponentParameter(7, "Filterable", false);
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(8);
        // Bound to ModulStartDatum while displaying Semester, so sorting this column orders
        // semesters chronologically rather than alphabetically.
        columns.AddComponentParameter(9, "Field", "ModulStartDatum");
        columns.AddComponentParameter(10, "Title", "Semester");
        columns.AddComponentParameter(11, "Width", "140px");
        columns.AddComponentParameter(12, "Visible", (bool?)(isHochschule && isLargeUp));
        columns.AddComponentParameter(13, "VisibleInColumnChooser", isHochschule && isLargeUp);
        columns.AddComponentParameter(14, "Sortable", true);
        columns.AddAttribute(15, "Template", ModulTemplate((cell, teilnehmerModul) => cell.AddContent(0, teilnehmerModul.Semester)));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(16);
        columns.AddComponentParameter(17, "Field", "ModulTitel");
        columns.AddComponentParameter(18, "Title", "Modul");
        columns.AddComponentParameter(19, "Width", ColTitelWidth);
        columns.AddComponentParameter(20, "Visible", (bool?)isLargeUp);
        columns.AddAttribute(21, "Template", ModulTemplate((cell, teilnehmerModul) =>
        {
            cell.OpenElement(0, "span");
            cell.AddAttribute(1, "class", "me-1 text-wrap");
            cell.AddContent(2, teilnehmerModul.ModulTitel);
            cell.CloseElement();
            AddAbschlussIcons(cell, 3, teilnehmerModul);
        }));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(22);
        columns.AddComponentParameter(23, "Field", "ModulTitel");
        columns.AddComponentParameter(24, "Title", "Modul");
        columns.AddComponentParameter(25, "Width", ColTitelWidth);
        // Below large-up this single compact column replaces the title, type, grade and ECTS
        // columns. It is rendered by AddKompaktesModul.
        columns.AddComponentParameter(26, "Visible", (bool?)!isLargeUp);
        columns.AddAttribute(27, "Template", ModulTemplate(AddKompaktesModul));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(28);
        columns.AddComponentParameter(29, "Field", "ModulTyp");
        columns.AddComponentParameter(30, "Title", "Typ");
        columns.AddComponentParameter(31, "Width", "150px");
        columns.AddComponentParameter(32, "Visible", (bool?)isLargeUp);
        columns.AddAttribute(33, "Template", ModulTemplate((cell, teilnehmerModul) =>
        {
            cell.OpenElement(0, "span");
            cell.AddAttribute(1, "class", teilnehmerModul.ModulTypBadgeCss);
            cell.AddContent(2, teilnehmerModul.ModulTyp);
            cell.CloseElement();
        }));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(34);
        columns.AddComponentParameter(35, "Field", "Anerkannt");
        columns.AddComponentParameter(36, "Title", "Angerechnet");
        columns.AddComponentParameter(37, "Width", "160px");
        columns.AddComponentParameter(38, "TextAlign", (ColumnTextAlign?)ColumnTextAlign.Center);
        // Shown only at extra-large width and only if some module is Anerkannt. Otherwise the
        // column would be empty throughout.
        columns.AddComponentParameter(39, "Visible", (bool?)(isExtraLarge && HasAnerkannteModule));
        columns.AddAttribute(40, "Template", ModulTemplate((cell, teilnehmerModul) =>
        {
            if (teilnehmerModul.Anerkannt)
            {
                AddIcon(cell, 0, fontawesome.Anerkannt, "Angerechnet", FontAwesomeIcon.IconSize.Large);
            }
        }));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(41);
        columns.AddComponentParameter(42, "Field", "Note");
        columns.AddComponentParameter(43, "Title", "Note");
        columns.AddComponentParameter(44, "DisplayFormat", "{0:N1}");
        columns.AddComponentParameter(45, "Width", "120px");
        columns.AddComponentParameter(46, "Filterable", false);
        columns.AddComponentParameter(47, "Visible", (bool?)isLargeUp);
        columns.AddAttribute(48, "Template", ModulTemplate((cell, teilnehmerModul) => AddNoteBadge(cell, 0, teilnehmerModul)));
        // The grade footer shows the server-computed average, not an aggregate over the rows, and
        // only for Hochschule participants.
        columns.AddAttribute(49, "FooterTemplate", (RenderFragment<FooterTemplateContext>)(context => footer =>
        {
            if (isHochschule)
            {
                footer.OpenElement(0, "span");
                footer.AddAttribute(1, "title", "Berechnete Durchschnittsnote");
                footer.AddContent(2, "Ø ");
                footer.AddContent(3, durchschnittsnote?.ToString("N1"));
                footer.CloseElement();
            }
        }));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(50);
        columns.AddComponentParameter(51, "Field", "Punkte");
        columns.AddComponentParameter(52, "Title", "ECTS");
        columns.AddComponentParameter(53, "DisplayFormat", "{0:N0}");
        columns.AddComponentParameter(54, "Width", "80px");
        columns.AddComponentParameter(55, "Visible", (bool?)(isHochschule && isLargeUp));
        columns.AddComponentParameter(56, "VisibleInColumnChooser", isHochschule);
        columns.AddComponentParameter(57, "Filterable", false);
        columns.AddAttribute(58, "Template", ModulTemplate((cell, teilnehmerModul) => AddEctsBadge(cell, 0, teilnehmerModul)));
        columns.AddAttribute(59, "FooterTemplate", (RenderFragment<FooterTemplateContext>)(context => footer =>
        {
            footer.OpenElement(0, "span");
            footer.AddAttribute(1, "title", "Summe");
            footer.AddContent(2, "Σ ");
            footer.AddContent(3, (object)context.Sum);
            footer.CloseElement();
        }));
        columns.CloseComponent();

        // The two Praxisbericht columns require that the screen is not small, that some module has
        // a report, and that the viewer is in the Teilnehmer role.
        var showPraxisberichtSpalten = !isSmallDown && hasPraxisberichte && campusRolle == CampusRolle.Teilnehmer;

        columns.OpenComponent<GridColumn>(60);
        columns.AddComponentParameter(61, "Field", "PraxisBerichtEingereicht");
        columns.AddComponentParameter(62, "Title", "Eingangsdatum");
        columns.AddComponentParameter(63, "Filterable", false);
        columns.AddComponentParameter(64, "DisplayFormat", "{0:d}");
        columns.AddComponentParameter(65, "Width", "165px");
        columns.AddComponentParameter(66, "Visible", (bool?)showPraxisberichtSpalten);
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(67);
        columns.AddComponentParameter(68, "Field", "PraxisBerichtBestanden");
        columns.AddComponentParameter(69, "Filterable", false);
        columns.AddComponentParameter(70, "Title", "Praxisbericht");
        columns.AddComponentParameter(71, "DisplayFormat", "{0:d}");
        columns.AddComponentParameter(72, "Width", "145px");
        columns.AddComponentParameter(73, "TextAlign", (ColumnTextAlign?)ColumnTextAlign.Center);
        columns.AddComponentParameter(74, "Visible", (bool?)showPraxisberichtSpalten);
        columns.AddAttribute(75, "Template", ModulTemplate(AddPraxisberichtStatus));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(76);
        columns.AddComponentParameter(77, "Field", "OffeneEvaluation");
        columns.AddComponentParameter(78, "TextAlign", (ColumnTextAlign?)ColumnTextAlign.Center);
        columns.AddComponentParameter(79, "Title", "");
        columns.AddComponentParameter(80, "DisplayFormat", "{0:d}");
        columns.AddComponentParameter(81, "Width", "70px");
        columns.AddComponentParameter(82, "VisibleInColumnChooser", isHochschule);
        columns.AddComponentParameter(83, "ShowColumnChooser", false);
        // The evaluation column follows the same pattern, gated on any module having a non-null
        // OffeneEvaluation.
        columns.AddComponentParameter(84, "Visible", (bool?)(!isSmallDown && HasOffeneModulEvaluationen && campusRolle == CampusRolle.Teilnehmer));
        columns.AddComponentParameter(85, "Filterable", false);
        columns.AddAttribute(86, "Template", ModulTemplate(AddEvaluationStatus));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(87);
        columns.AddComponentParameter(88, "Field", "ModulAblaufdatum");
        columns.AddComponentParameter(89, "Title", "Ablaufdatum");
        columns.AddComponentParameter(90, "DisplayFormat", "{0:d}");
        columns.AddComponentParameter(91, "Width", "180px");
        columns.AddComponentParameter(92, "Visible", (bool?)hasZyklischeModule);
        columns.AddComponentParameter(93, "VisibleInColumnChooser", hasZyklischeModule);
        columns.AddComponentParameter(94, "Filterable", false);
        columns.CloseComponent();
    }

    /// <summary>
    /// Adapts a typed cell renderer to the grid's RenderFragment&lt;object&gt; template. A context
    /// of another type renders an empty cell instead of throwing.
    /// </summary>
    private static RenderFragment<object> ModulTemplate(Action<RenderTreeBuilder, TeilnehmerModulBaseViewModel> render)
    {
        return context => cell =>
        {
            if (context is TeilnehmerModulBaseViewModel teilnehmerModul)
            {
                render(cell, teilnehmerModul);
            }
        };
    }

    /// <summary>
    /// Card-style cell for narrow layouts. The top line holds the semester (Hochschule) or the
    /// short start date next to a type badge, then comes the title, then the grade badges and
    /// certificate icons.
    /// </summary>
    private void AddKompaktesModul(RenderTreeBuilder cell, TeilnehmerModulBaseViewModel teilnehmerModul)
    {
        cell.OpenComponent<TelerikStackLayout>(0);
        cell.AddComponentParameter(1, "Orientation", StackLayoutOrientation.Vertical);
        cell.AddComponentParameter(2, "Spacing", "4px");
        cell.AddAttribute(3, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenElement(4, "div");
            stack.OpenComponent<TelerikStackLayout>(5);
            stack.AddComponentParameter(6, "Orientation", StackLayoutOrientation.Horizontal);
            stack.AddComponentParameter(7, "HorizontalAlign", StackLayoutHorizontalAlign.Left);
            stack.AddAttribute(8, "ChildContent", (RenderFragment)(kopf =>
            {
                kopf.OpenElement(9, "div");
                kopf.AddAttribute(10, "class", "small fst-italic");
                kopf.AddAttribute(11, "title", "verfügbar ab");
                kopf.AddContent(12, isHochschule ? teilnehmerModul.Semester : $"{teilnehmerModul.ModulStartDatum:d}");
                kopf.CloseElement();
                kopf.OpenElement(13, "div");
                kopf.AddAttribute(14, "class", "text-end");
                kopf.OpenElement(15, "span");
                kopf.AddAttribute(16, "class", teilnehmerModul.ModulTypBadgeCss + " small");
                kopf.AddContent(17, teilnehmerModul.ModulTyp);
                kopf.CloseElement();
                kopf.CloseElement();
            }));
            stack.CloseComponent();
            stack.CloseElement();

            stack.OpenElement(18, "div");
            stack.AddContent(19, teilnehmerModul.ModulTitel);
            stack.CloseElement();

            stack.OpenElement(20, "div");
            stack.AddAttribute(21, "class", "text-end");
            // Hochschule cards show the numeric Note and ECTS badges. Other cards show SchulNote,
            // and only when a Note exists.
            if (isHochschule)
            {
                AddNoteBadge(stack, 22, teilnehmerModul);
                AddEctsBadge(stack, 23, teilnehmerModul);
            }
            else if (teilnehmerModul.Note.HasValue)
            {
                stack.OpenElement(24, "span");
                stack.AddAttribute(25, "title", "Note");
                stack.AddAttribute(26, "class", "badge k-bg-secondary text-white ms-1");
                stack.AddContent(27, teilnehmerModul.SchulNote);
                stack.CloseElement();
            }
            AddAbschlussIcons(stack, 28, teilnehmerModul);
            stack.CloseElement();
        }));
        cell.CloseComponent();
    }

    /// <summary>
    /// A null Note still renders the badge span, just with no text in it.
    /// </summary>
    private void AddNoteBadge(RenderTreeBuilder builder, int sequence, TeilnehmerModulBaseViewModel teilnehmerModul)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "title", "Note");
        builder.AddAttribute(2, "class", "badge k-bg-secondary text-white");
        builder.AddContent(3, teilnehmerModul.Note?.ToString("N1"));
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void AddEctsBadge(RenderTreeBuilder builder, int sequence, TeilnehmerModulBaseViewModel teilnehmerModul)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "title", "ECTS");
        builder.AddAttribute(2, "class", "badge k-bg-success text-white");
        builder.AddContent(3, (object)teilnehmerModul.Punkte);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Each of the three print dates adds its own icon independently. A module with both
    /// PrintLizenz and PrintZeugnis set shows two icons at sequences 0 and 2.
    /// </summary>
    private void AddAbschlussIcons(RenderTreeBuilder builder, int sequence, TeilnehmerModulBaseViewModel teilnehmerModul)
    {
        if (!showAbschlussIcons)
        {
            return;
        }

        builder.OpenRegion(sequence);
        if (teilnehmerModul.PrintLizenz.HasValue)
        {
            AddIcon(builder, 0, fontawesome.Lizenz, "Die Lizenz " + teilnehmerModul.Abschluss + " wurde bestanden.");
        }
        if (teilnehmerModul.PrintZertifikat.HasValue)
        {
            AddIcon(builder, 1, fontawesome.Zertifikat, "Das Zertifikat " + teilnehmerModul.AbschlussMann + " wurde bestanden.");
        }
        if (teilnehmerModul.PrintZeugnis.HasValue)
        {
            AddIcon(builder, 2, fontawesome.Zeugnis, "Das Zeugnis " + teilnehmerModul.AbschlussFrau + " wurde bestanden.");
        }
        builder.CloseRegion();
    }

    /// <summary>
    /// Checks run in priority order. Passed wins over submitted, and submitted wins over the
    /// open-editor button, so a passed report never shows the editor button for editing.
    /// </summary>
    private void AddPraxisberichtStatus(RenderTreeBuilder cell, TeilnehmerModulBaseViewModel teilnehmerModul)
    {
        if (teilnehmerModul.PraxisBerichtBestanden)
        {
            // A passed report with an editor URL gets a download button that opens the same editor
            // view. Without a URL it gets only a static icon.
            if (teilnehmerModul.PraxisBerichtEditorUrl != null)
            {
                AddIconButton(cell, 0, () => OnPraxisberichtClickedHandler(teilnehmerModul.PraxisBerichtEditorUrl), fontawesome.Download, "Der Praxisbericht wurde bestanden");
            }
            else
            {
                AddIcon(cell, 1, fontawesome.Bestanden, "Der Praxisbericht wurde bestanden", FontAwesomeIcon.IconSize.Large);
            }
        }
        else if (teilnehmerModul.PraxisBerichtEingereicht.HasValue)
        {
            AddIcon(cell, 2, fontawesome.Eingereicht, "Die Bearbeitungszeit kann bis zu 6 Wochen betragen");
        }
        else if (teilnehmerModul.HatPraxisBericht && campusRolle == CampusRolle.Teilnehmer && teilnehmerModul.PraxisBerichtEditorUrl != null)
        {
            AddIconButton(cell, 3, () => OnPraxisberichtClickedHandler(teilnehmerModul.PraxisBerichtEditorUrl), fontawesome.DokumentOffen, "Der Praxisbericht wurde noch nicht eingereicht");
        }
    }

    private void AddEvaluationStatus(RenderTreeBuilder cell, TeilnehmerModulBaseViewModel teilnehmerModul)
    {
        // A null OffeneEvaluation means the module has no evaluation at all. False means it is
        // done, and true means it is still open.
        if (!teilnehmerModul.OffeneEvaluation.HasValue)
        {
            return;
        }

        if (teilnehmerModul.OffeneEvaluation == false)
        {
            AddIcon(cell, 0, fontawesome.Checked, "Modulevaluation wurde ausgeführt", FontAwesomeIcon.IconSize.Large);
        }
        else if (campusRolle == CampusRolle.Teilnehmer)
        {
            AddIconButton(cell, 1, () => OnStartModulEvaluationClickedHandler(teilnehmerModul.ModulId), fontawesome.Information, "Ausstehende Modulevaluation");
        }
    }

    private static void AddIcon(RenderTreeBuilder builder, int sequence, string iconClass, string title, FontAwesomeIcon.IconSize? size = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<FontAwesomeIcon>(0);
        builder.AddComponentParameter(1, "IconClass", iconClass);
        // The Size parameter is skipped when no size is given, so the icon keeps its own default.
        // Skipping sequence 2 is fine because sequence numbers only need to increase.
        if (size.HasValue)
        {
            builder.AddComponentParameter(2, "Size", size);
        }
        builder.AddComponentParameter(3, "Title", title);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void AddIconButton(RenderTreeBuilder builder, int sequence, Func<Task> onClick, string iconClass, string title)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        // Stopping click propagation on the wrapper keeps a button click from also firing the
        // grid's OnRowClick, which would open the module or show the Anerkannt notice.
        builder.AddEventStopPropagationAttribute(1, "onclick", true);
        builder.OpenComponent<TelerikButton>(2);
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => AddIcon(content, 5, iconClass, title, FontAwesomeIcon.IconSize.Large)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        // Loads only when no list exists yet, so a second initialization of the same instance does
        // not refetch.
        if (teilnehmerModuleListe == null)
        {
            await LoadTeilnehmermodule();
        }
    }

    private async Task LoadTeilnehmermodule()
    {
        // Setting this before the first await matters: Blazor renders when OnInitializedAsync
        // yields, and the skeleton is shown instead of an empty grid.
        isLoading = true;

        var result = await teilnehmerService.GetTeilnehmerModuleAsync(baseTeilnehmer);
        var message = result.httpResponseMessage;
        var teilnehmermodule = result.teilnehmermodule;

        // On a failed status the list stays null and only an alert appears. Nothing is retried,
        // and the grid is not rendered.
        if (message.IsSuccessStatusCode)
        {
            // Newest modules first, with ties broken by title. The grid still starts ascending by
            // start date, because OnStateInit sets its own sort.
            teilnehmerModuleListe = teilnehmermodule.OrderByDescending(tm => tm.ModulStartDatum).ThenBy(tm => tm.ModulTitel).ToList();
            Semester = teilnehmerModuleListe.Select(t => t.Semester).Distinct().ToList();
            // GroupBy keeps the order in which each semester first appears. Because the modules
            // are sorted ascending by start date first, each chip sits at the position of its
            // semester's earliest module.
            ChipList = teilnehmerModuleListe.OrderBy(c => c.ModulStartDatum).GroupBy(s => s.Semester).Select(t => new ChipModel()
            {
                Text = t.Key,
                Icon = FontIcon.SelectAll
            }).ToList();
            hasPraxisberichte = teilnehmerModuleListe.Any(tm => tm.HatPraxisBericht);
            HasOffeneModulEvaluationen = teilnehmerModuleListe.Any(tm => tm.OffeneEvaluation != null);
            HasAnerkannteModule = teilnehmerModuleListe.Any(tm => tm.Anerkannt);

            // The average grade is requested only for Hochschule courses. A failure here alerts
            // but keeps the already loaded module list.
            if (CampusTeilnehmer?.CurrentKurs?.IsHochschule == true)
            {
                var result2 = await teilnehmerService.GetAktuelleModulDurchschnittsNoteAsync(baseTeilnehmer);
                var message2 = result2.httpResponseMessage;
                var notenSchnitt = result2.notenSchnitt;

                if(message2.IsSuccessStatusCode)
                {
                    durchschnittsnote = notenSchnitt;
                }
                else
                {
                    await Dialogs.AlertAsync("Fehler bei der Berechnung der Durchschnittsnote.", "Fehler");
                }
            }
        }
        else
        {
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }

        isLoading = false;
    }

    /// <summary>
    /// Replaces any existing Semester filter in the grid state with one OR group of equality
    /// filters, one per selected chip. With chips "A" and "B" selected the grid keeps rows whose
    /// Semester equals A or B.
    /// </summary>
    private async Task OnChipListSelectedItemsChanged(IEnumerable<ChipModel> newSelected)
    {
        ChipListSelectedItems = newSelected;
        var selectedSemester = ChipListSelectedItems.Select(s => s.Text).ToList();

        var gridState = Grid?.GetState();
        // The matching filters are copied into a separate list first, so removing them from the
        // state's collection does not change the list being looped over.
        var filter = new List<IFilterDescriptor>(gridState.FilterDescriptors.GetFiltersForMember("Semester"));

        // Bestehende Filter entfernen
        for (var i = 0; i < filter.Count(); i++)
        {
            gridState.FilterDescriptors.Remove(filter.ElementAt(i));
        }

        // With no chips selected only the removal happens, so the grid shows every module again.
        if(ChipListSelectedItems.Any())
        {
            FilterDescriptorCollection filterDescriptors = new FilterDescriptorCollection();

            ChipListSelectedItems.ToList().ForEach(item => {

                FilterDescriptor filterDescriptor = new FilterDescriptor();
                filterDescriptor.Member = "Semester";
                filterDescriptor.Operator = FilterOperator.IsEqualTo;
                filterDescriptor.Value = item.Text;
                filterDescriptor.MemberType = typeof(string);

                filterDescriptors.Add(filterDescriptor);
            });

            CompositeFilterDescriptor compositeFilterDescriptor = new CompositeFilterDescriptor();
            compositeFilterDescriptor.FilterDescriptors = filterDescriptors;
            compositeFilterDescriptor.LogicalOperator = FilterCompositionLogicalOperator.Or;

            gridState.FilterDescriptors.Add(compositeFilterDescriptor);
        }

        // The change becomes visible only after the modified state is written back to the grid.
        await Grid?.SetStateAsync(gridState);
    }

    /// <summary>
    /// Returns the Value of each child filter as a string, in the composite's order. A null Value
    /// yields a null entry.
    /// </summary>
    public List<string> GetFilterValues(CompositeFilterDescriptor filterDescriptor)
    {
        return filterDescriptor.FilterDescriptors.Select(f => (f as FilterDescriptor).Value?.ToString()).ToList();
    }

    /// <summary>
    /// Toggles a checkbox-style value inside a composite filter. Checking adds an equality filter
    /// only if none with that value exists, so duplicates are avoided. Unchecking removes the first
    /// match, and the composite is always switched to OR.
    /// </summary>
    public void ColumnValueChanged(bool value, string itemValue, string columnName, CompositeFilterDescriptor filterDescriptor)
    {
        var fd = filterDescriptor.FilterDescriptors.FirstOrDefault(f => (f as FilterDescriptor).Value?.ToString() == itemValue);

        filterDescriptor.LogicalOperator = FilterCompositionLogicalOperator.Or;

        // Den Wert des Filter ändern
        if (value && fd == null)
        {
            filterDescriptor.FilterDescriptors.Add(new FilterDescriptor(columnName, FilterOperator.IsEqualTo, itemValue));
        }
        else if (!value && fd != null)
        {
            filterDescriptor.FilterDescriptors.Remove(fd);
        }
    }

    /// <summary>
    /// The default state replaces whatever state the grid would start with, so every new grid
    /// instance begins sorted ascending by ModulStartDatum with no filters.
    /// </summary>
    private async Task OnStateInit(GridStateEventArgs<TeilnehmerModulBaseViewModel> args)
    {
        var defaultState = new GridState<TeilnehmerModulBaseViewModel>()
        {
            SortDescriptors = new List<SortDescriptor>
                {
                    new SortDescriptor { Member = "ModulStartDatum", SortDirection = ListSortDirection.Ascending }
                }
        };

        args.GridState = defaultState;
    }

    /// <summary>
    /// Anerkannt modules get a success text class on the whole row to set them apart.
    /// </summary>
    public void OnRowRenderHandler(GridRowRenderEventArgs args)
    {
        var item = args.Item as TeilnehmerModulBaseViewModel;

        // Anerkannte Module hervorheben
        if (item is not null && item.Anerkannt)
        {
            args.Class = "k-text-success";
        }
    }

    private async Task OnRowClickHandler(GridRowClickEventArgs args)
    {
        TeilnehmerModulBaseViewModel item = args.Item as TeilnehmerModulBaseViewModel;

        if (item is not null)
        {
            // Anerkannt modules have their learning material locked, so the click shows a notice
            // instead of being passed to the parent. CloseAfter 0 keeps the notice open until the
            // user closes it.
            if(item.Anerkannt)
            {
                NotificationComponent?.Show(new()
                {
                    Text  = "Dieses Modul wurde Dir angerechnet. Du zahlst somit auch eine geringere Studiengebühr. Der Zugriff auf die Lernmaterialien dieses Moduls ist daher für Dich gesperrt.",
                    ThemeColor = "info",
                    ShowIcon = true,
                    CloseAfter = 0,
                });
            }
            else
            {
                await OnTeilnehmermodulRowClicked.InvokeAsync(item);
            }
        }
    }
    /// <summary>
    /// Switching the flag makes BuildRenderTree render only the editor view. InvokeAsync marshals
    /// the re-render onto the renderer's context.
    /// </summary>
    private async Task OnPraxisberichtClickedHandler(string editorUrl)
    {
        PraxisberichtEditorUrl = editorUrl;
        showPraxisberichtWindow = true;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Clearing the URL and the flag returns the component to the list view, and the grid is
    /// created anew.
    /// </summary>
    private async Task OnClosePraxisbericht()
    {
        PraxisberichtEditorUrl = string.Empty;
        showPraxisberichtWindow = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Marks the module whose editor URL matches the one just used as submitted at the current
    /// local time. Its status cell then shows the submitted icon without a reload.
    /// </summary>
    private async Task OnDokumentEingereicht()
    {
        showPraxisberichtWindow = false;
        var tm = teilnehmerModuleListe?.FirstOrDefault(a => a.PraxisBerichtEditorUrl == PraxisberichtEditorUrl);
        if(tm != null)
        {
            tm.PraxisBerichtEingereicht = DateTime.Now;
        }
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// The lookup runs before selectedModulId is cleared, because the id is what identifies the
    /// finished module. Setting OffeneEvaluation to false turns its start button into the completed
    /// check icon.
    /// </summary>
    private async Task OnModulEvaluationFinishedHandler(TeilnehmerModulEvaluationViewModel teilnehmerModulEvaluationViewModel)
    {
        showModulEvaluationWindow = false;

        var tm = teilnehmerModuleListe?.FirstOrDefault(a => a.ModulId == selectedModulId);
        if (tm != null)
        {
            tm.OffeneEvaluation = false;
        }

        selectedModulId = null;
    }

    /// <summary>
    /// Setting the id before the visibility flag ensures the window renders ModulEvaluation with
    /// the right module. The EventCallback created with this as receiver triggers the re-render.
    /// </summary>
    private async Task OnStartModulEvaluationClickedHandler(Guid modulId)
    {
        selectedModulId = modulId;
        showModulEvaluationWindow = true;
    }
}

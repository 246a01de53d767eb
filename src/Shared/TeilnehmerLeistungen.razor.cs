/*
 * Shows a participant's results (TeilnehmerLeistung rows) in a Telerik grid. Each row can expand
 * into its attempts (TeilnehmerVersuche), and a legend of status icons sits under the grid. Three
 * media queries keep screen-size flags up to date, and those flags re-render the component.
 * Together with Lernzielform and the inherited campusRolle and isHochschule values, the flags feed
 * the Is…Visible properties, which decide which columns and legend entries appear.
 * OnStateInitHandler sets the first sort order, and OnRowRenderHandler adds CSS classes to each
 * row from its Bestanden flag and its Versuche list.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.DataSource;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// Inherits campusRolle, isHochschule and fontawesome from TeilnehmerComponentBaseClass, since
    /// this class declares none of them. The render tree is built by hand in BuildRenderTree. Its
    /// integer sequence numbers tell Blazor's diffing which output position each call fills, so
    /// each number must stay unique and unchanged when calls are added or moved.
    /// </summary>
    public class TeilnehmerLeistungen : TeilnehmerComponentBaseClass
    {

        /// <summary>
        /// Grid data source, also read by OnRowRenderHandler and the detail template. Each item's
        /// Versuche list is used directly, so it is expected to be present for every row.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public List<TeilnehmerLeistung> Leistungen { get; set; }

        /// <summary>
        /// Decides most column visibility. Präsenzveranstaltung and Seminar hide Freigabe,
        /// Bewertung, Semester, Teilgenommen and Angemeldet. Gehirntraining hides the same columns
        /// except Teilgenommen. Veranstaltung is the only form that shows the Ort column.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public Lernzielform Lernzielform { get; set; }


        /// <summary>
        /// Two-way bound to the toolbar date picker, which writes picked dates back into this
        /// property. A later re-render by the parent can replace that value with the parent's own.
        /// </summary>
        [Parameter]
        public DateTime DatumVon { get; set; }

        /// <summary>
        /// Handed to the toolbar date picker as an event callback, so the parent hears about date
        /// changes. Nothing else in this component raises it.
        /// </summary>
        [Parameter]
        public EventCallback<object> OnDateValueChanged { get; set; }

        /// <summary>
        /// When false, the toolbar holds only the spacer and the search box, with no date picker.
        /// </summary>
        [Parameter]
        public Boolean ShowDatumFilter { get; set; }

        /// <summary>
        /// Set only by the first TelerikMediaQuery callback in BuildRenderTree. It starts false, so
        /// TitelWidth stays at 180px until the query first reports a match.
        /// </summary>
        private Boolean IsLargeUp { get; set; }
        private Boolean IsMediumDown { get; set; }
        /// <summary>
        /// Set by the third media query. It starts false, so the screen-dependent columns begin
        /// visible and drop out once a small-screen match comes in.
        /// </summary>
        private Boolean IsSmallDown { get; set; }

        /// <summary>
        /// Shows the "Freigeschaltet ab" column. It is the non-Hochschule twin of
        /// IsSemesterVisible: both share the screen and Lernzielform conditions and differ only in
        /// isHochschule. So at most one of the two columns shows. Example: Hochschule false,
        /// Lernzielform Veranstaltung, wide screen gives Freigabe shown and Semester hidden.
        /// </summary>
        private Boolean IsFreigabeVisible => !IsSmallDown && !isHochschule && Lernzielform != Lernzielform.Prasenzveranstaltung && Lernzielform != Lernzielform.Seminar && Lernzielform != Lernzielform.Gehirntraining;
        /// <summary>
        /// Same as IsFreigabeVisible but without the isHochschule condition, so Bewertung appears
        /// for both Hochschule and other users.
        /// </summary>
        private Boolean IsBewertungVisible => !IsSmallDown && Lernzielform != Lernzielform.Prasenzveranstaltung && Lernzielform != Lernzielform.Seminar && Lernzielform != Lernzielform.Gehirntraining;
        /// <summary>
        /// Example: Lernzielform Veranstaltung on a wide screen shows the Ort column; every other
        /// form, or any small screen, hides it.
        /// </summary>
        private Boolean IsOrtVisible => !IsSmallDown && Lernzielform == Lernzielform.Veranstaltung;
        /// <summary>
        /// Shown only to the HochschuleDozent and InstitutionDozent roles, never on small screens.
        /// IsTeilnehmerVisible repeats this exact condition, so the Typ, Id and Name columns always
        /// appear or vanish together.
        /// </summary>
        private Boolean IsTypVisible => !IsSmallDown && (campusRolle == CampusRolle.HochschuleDozent || campusRolle == CampusRolle.InstitutionDozent);
        /// <summary>
        /// Complement of IsFreigabeVisible for Hochschule users. Example: isHochschule true,
        /// Lernzielform Veranstaltung, wide screen gives Semester shown and Freigabe hidden.
        /// </summary>
        private Boolean IsSemesterVisible => !IsSmallDown && isHochschule && Lernzielform != Lernzielform.Prasenzveranstaltung && Lernzielform != Lernzielform.Seminar && Lernzielform != Lernzielform.Gehirntraining;
        private Boolean IsTeilnehmerVisible => !IsSmallDown && (campusRolle == CampusRolle.HochschuleDozent || campusRolle == CampusRolle.InstitutionDozent);
        /// <summary>
        /// Independent of screen size and role, unlike most flags here. It also allows
        /// Gehirntraining, so for that form Teilgenommen stays visible while Freigabe, Bewertung
        /// and Semester are hidden.
        /// </summary>
        private Boolean IsTeilgenommenVisible => (Lernzielform != Lernzielform.Prasenzveranstaltung && Lernzielform != Lernzielform.Seminar);
        /// <summary>
        /// Needs both the Teilnehmer role and a form other than Präsenzveranstaltung, Seminar or
        /// Gehirntraining. Screen size plays no part. The same flag also controls the matching
        /// legend entry under the grid.
        /// </summary>
        private Boolean IsAngemeldetVisible => campusRolle == CampusRolle.Teilnehmer && (Lernzielform != Lernzielform.Prasenzveranstaltung && Lernzielform != Lernzielform.Seminar && Lernzielform != Lernzielform.Gehirntraining);

        /// <summary>
        /// On large screens the Titel column gets an empty width, and on every other size it gets a
        /// fixed 180px. The value is read again on each render, so a media-query change takes
        /// effect at once.
        /// </summary>
        private String TitelWidth => IsLargeUp ? "" : "180px";

        /// <summary>
        /// Passed to the grid as its row-render hook and run once per rendered row. Example: a
        /// passed row with attempts gets "k-text-success", and a failed row without attempts gets "
        /// no-children" (leading space included). A passed row without attempts gets
        /// "k-text-success no-children".
        /// </summary>
        public void OnRowRenderHandler(GridRowRenderEventArgs args)
        {
            // The 'as' cast returns null for any item that is not a TeilnehmerLeistung, and such
            // rows keep their class untouched.
            TeilnehmerLeistung teilnehmerLeistung = args.Item as TeilnehmerLeistung;
            if (teilnehmerLeistung != null)
            {
                // Assigns rather than appends, so any class already set on the row is replaced
                // before " no-children" is added.
                if (teilnehmerLeistung.Bestanden)
                {
                    args.Class = "k-text-success";
                }
                // Appends with a leading space so it joins cleanly after "k-text-success". It
                // marks rows whose expandable detail would have no attempts to list.
                if (!teilnehmerLeistung.Versuche.Any())
                {
                    args.Class += " no-children";
                }
            }
        }

        /// <summary>
        /// Runs when the grid first sets up its state. It sets the starting sort without touching
        /// any other grid state, and the user can re-sort afterwards.
        /// </summary>
        private async Task OnStateInitHandler(GridStateEventArgs<TeilnehmerLeistung> args)
        {
            // Sorts by DatumVon first and then by Titel, both ascending. Rows that share a start
            // date are therefore listed alphabetically by title.
            var state = new GridState<TeilnehmerLeistung>
            {
                SortDescriptors = new List<SortDescriptor>
                {
                    new SortDescriptor { Member = "DatumVon", SortDirection = ListSortDirection.Ascending },
                    new SortDescriptor { Member = "Titel", SortDirection = ListSortDirection.Ascending }
                }
            };
            args.GridState = state;
        }

        /// <summary>
        /// Builds the output in this order: three media queries, a tooltip, the grid (toolbar,
        /// columns, detail template), then the legend row. The media queries come first so that
        /// their flags feed the visibility properties the grid reads.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Each media query's OnChange is an EventCallback created with this component as
            // receiver. Blazor therefore re-renders this component after a flag is set, and the
            // Is…Visible properties are evaluated again.
            __builder.OpenComponent<TelerikMediaQuery>(0);
            __builder.AddComponentParameter(1, "Media", (global::System.Object)(global::System.String)(WindowBreakPoints.LargeUp));
            __builder.AddComponentParameter(2, "OnChange", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>((global::System.Object)this, (global::System.Action<global::System.Boolean>)((matches) => { IsLargeUp = matches; })))));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\r\n");
            __builder.OpenComponent<TelerikMediaQuery>(4);
            __builder.AddComponentParameter(5, "Media", (global::System.Object)(global::System.String)(WindowBreakPoints.MediumDown));
            __builder.AddComponentParameter(6, "OnChange", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>((global::System.Object)this, (global::System.Action<global::System.Boolean>)((matches) => { IsMediumDown = matches; })))));
            __builder.CloseComponent();
            __builder.AddMarkupContent(7, "\r\n");
            __builder.OpenComponent<TelerikMediaQuery>(8);
            __builder.AddComponentParameter(9, "Media", (global::System.Object)(global::System.String)(WindowBreakPoints.SmallDown));
            __builder.AddComponentParameter(10, "OnChange", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>((global::System.Object)this, (global::System.Action<global::System.Boolean>)((matches) => { IsSmallDown = matches; })))));
            __builder.CloseComponent();
            __builder.AddMarkupContent(11, "\r\n");
            // The selector matches 'i' elements that carry a title attribute inside the element
            // with class "teilnehmerleistungen". That is the same string passed to the grid below,
            // so renaming one breaks the other's tooltips.
            __builder.OpenComponent<TelerikTooltip>(12);
            __builder.AddComponentParameter(13, "TargetSelector", (global::System.Object)(global::System.String)(".teilnehmerleistungen i[title]"));
            __builder.CloseComponent();
            __builder.AddMarkupContent(14, "\r\n");
            // Arguments in order: Leistungen as data, the row-render hook, three true flags,
            // single-column sort mode, the grid CSS class, the state-init callback, then the
            // toolbar fragment, the column fragment and the detail template. The number before
            // each value is its sequence number.
            __Blazor.A1TeilnehmerLibrary.Shared.TeilnehmerLeistungen.TypeInference.CreateTelerikGrid_0(__builder, 15, 16, Leistungen, 17, OnRowRenderHandler, 18, true, 19, true, 20, true, 21, SortMode.Single, 22, "teilnehmerleistungen", 23, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Telerik.Blazor.Components.GridStateEventArgs<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>>(this, args => { return OnStateInitHandler(args); }), 24, (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // The date picker is the only conditional toolbar item; the spacer and search box
                // render on every call.
                if (ShowDatumFilter)
                {
                    // Passes "start-date", the parent's OnDateValueChanged callback and a two-way
                    // binding to DatumVon. The binding's lambda writes the picked value into this
                    // component's own DatumVon property.
                    __Blazor.A1TeilnehmerLibrary.Shared.TeilnehmerLeistungen.TypeInference.CreateTelerikDatePicker_1(__builder2, 25, 26, "start-date", 27, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Object>(this, OnDateValueChanged), 28, DatumVon, 29, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.DateTime>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.DateTime>(this, __value => DatumVon = __value, DatumVon)), 30, () => DatumVon);
                }

                // The spacer takes up the free toolbar width, which pushes the search box to the
                // right edge.
                __builder2.AddMarkupContent(31, "<span class=\"k-toolbar-spacer\"></span>\r\n        ");
                // Waits 200 ms after the last keystroke before filtering the grid, rather than
                // filtering on every key.
                __builder2.OpenComponent<GridSearchBox>(32);
                __builder2.AddComponentParameter(33, "DebounceDelay", (global::System.Object)(global::System.Int32)(200));
                __builder2.CloseComponent();
            }
            ), 34, (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // For Hochschule users this column takes the place of "Freigeschaltet ab". The
                // same flag drives both its visibility and whether it is offered in the column
                // chooser, so a hidden column cannot be brought back there.
                __builder2.OpenComponent<GridColumn>(35);
                __builder2.AddComponentParameter(36, "Field", (global::System.Object)(global::System.String)("Semester"));
                __builder2.AddComponentParameter(37, "Visible", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.Boolean>>(IsSemesterVisible)));
                __builder2.AddComponentParameter(38, "VisibleInColumnChooser", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(IsSemesterVisible)));
                __builder2.AddComponentParameter(39, "Title", (global::System.Object)(global::System.String)("Semester"));
                __builder2.AddComponentParameter(40, "Width", (global::System.Object)(global::System.String)("120px"));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(41, "\r\n\r\n        ");
                // The column is bound to DatumVon, so sorting and filtering use that value, while
                // the template displays the row's Datum property. The text shown can therefore
                // differ from the sort key.
                __builder2.OpenComponent<GridColumn>(42);
                __builder2.AddComponentParameter(43, "Field", (global::System.Object)(global::System.String)("DatumVon"));
                __builder2.AddComponentParameter(44, "Title", (global::System.Object)(global::System.String)("Freigeschaltet ab"));
                __builder2.AddComponentParameter(45, "Width", (global::System.Object)(global::System.String)("120px"));
                __builder2.AddComponentParameter(46, "Visible", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.Boolean>>(IsFreigabeVisible)));
                __builder2.AddAttribute(47, "Template", (global::Microsoft.AspNetCore.Components.RenderFragment<global::System.Object>)((context) => (__builder3) => {
                    TeilnehmerLeistung teilnehmerLeistung = context as TeilnehmerLeistung;
                    if (teilnehmerLeistung != null)
                    {
                        __builder3.AddContent(48, teilnehmerLeistung.Datum);
                    }
                }
                                                                   ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(49, "\r\n        ");
                // Both the header and the cells use the Angemeldet icon. A cell shows the icon
                // only when the row's Angemeldet is true and stays empty otherwise. The column
                // menu is turned off.
                __builder2.OpenComponent<GridColumn>(50);
                __builder2.AddComponentParameter(51, "Field", (global::System.Object)(global::System.String)("Angemeldet"));
                __builder2.AddComponentParameter(52, "Title", (global::System.Object)(global::System.String)("Angemeldet"));
                __builder2.AddComponentParameter(53, "Width", (global::System.Object)(global::System.String)("60px"));
                __builder2.AddComponentParameter(54, "TextAlign", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::Telerik.Blazor.ColumnTextAlign>>(global::Telerik.Blazor.ColumnTextAlign.Center)));
                __builder2.AddComponentParameter(55, "ShowColumnMenu", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(false)));
                __builder2.AddComponentParameter(56, "Visible", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.Boolean>>(IsAngemeldetVisible)));
                __builder2.AddComponentParameter(57, "VisibleInColumnChooser", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(IsAngemeldetVisible)));
                __builder2.AddAttribute(58, "HeaderTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<FontAwesomeIcon>(59);
                    __builder3.AddComponentParameter(60, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Angemeldet));
                    __builder3.CloseComponent();
                }
                                                      ));
                // The 'as' cast makes non-TeilnehmerLeistung items render an empty cell instead of
                // throwing.
                __builder2.AddAttribute(61, "Template", (global::Microsoft.AspNetCore.Components.RenderFragment<global::System.Object>)((context) => (__builder3) => {
                    TeilnehmerLeistung teilnehmerLeistung = context as TeilnehmerLeistung;
                    if (teilnehmerLeistung != null && teilnehmerLeistung.Angemeldet)
                    {
                        __builder3.OpenComponent<FontAwesomeIcon>(62);
                        __builder3.AddComponentParameter(63, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Angemeldet));
                        __builder3.AddComponentParameter(64, "Size", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.FontAwesomeIcon.IconSize>>(FontAwesomeIcon.IconSize.Xtra)));
                        __builder3.CloseComponent();
                    }
                }
                                                                   ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(65, "\r\n        ");
                // Titled "Id" and bound to the Teilnehmer field. Its visibility flag is the same
                // as the Name column's, so the two always show together. The footer prints
                // context.Count.
                __builder2.OpenComponent<GridColumn>(66);
                __builder2.AddComponentParameter(67, "Field", (global::System.Object)(global::System.String)("Teilnehmer"));
                __builder2.AddComponentParameter(68, "Title", (global::System.Object)(global::System.String)("Id"));
                __builder2.AddComponentParameter(69, "Width", (global::System.Object)(global::System.String)("130px"));
                __builder2.AddComponentParameter(70, "Visible", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.Boolean>>(IsTeilnehmerVisible)));
                __builder2.AddComponentParameter(71, "VisibleInColumnChooser", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(IsTeilnehmerVisible)));
                __builder2.AddAttribute(72, "FooterTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment<global::Telerik.Blazor.Components.FooterTemplateContext>)((context) => (__builder3) => {
                    __builder3.AddContent(73, context.Count);
                }
                                                                            ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(74, "\r\n        ");
                __builder2.OpenComponent<GridColumn>(75);
                __builder2.AddComponentParameter(76, "Field", (global::System.Object)(global::System.String)("VollerName"));
                __builder2.AddComponentParameter(77, "Title", (global::System.Object)(global::System.String)("Name"));
                __builder2.AddComponentParameter(78, "Width", (global::System.Object)(global::System.String)("130px"));
                __builder2.AddComponentParameter(79, "Visible", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.Boolean>>(IsTeilnehmerVisible)));
                __builder2.AddComponentParameter(80, "VisibleInColumnChooser", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(IsTeilnehmerVisible)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(81, "\r\n        ");
                // Titel is the one column with no visibility flag, so it shows in every layout.
                // Only its width depends on screen size, through TitelWidth.
                __builder2.OpenComponent<GridColumn>(82);
                __builder2.AddComponentParameter(83, "Field", (global::System.Object)(global::System.String)("Titel"));
                __builder2.AddComponentParameter(84, "Title", (global::System.Object)(global::System.String)("Titel"));
                __builder2.AddComponentParameter(85, "Width", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(TitelWidth)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(86, "\r\n        ");
                // Uses a checkbox-list filter menu, so users tick Typ values instead of typing a
                // filter expression.
                __builder2.OpenComponent<GridColumn>(87);
                __builder2.AddComponentParameter(88, "Field", (global::System.Object)(global::System.String)("Typ"));
                __builder2.AddComponentParameter(89, "Title", (global::System.Object)(global::System.String)("Typ"));
                __builder2.AddComponentParameter(90, "Width", (global::System.Object)(global::System.String)("180px"));
                __builder2.AddComponentParameter(91, "FilterMenuType", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::Telerik.Blazor.FilterMenuType>>(FilterMenuType.CheckBoxList)));
                __builder2.AddComponentParameter(92, "Visible", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.Boolean>>(IsTypVisible)));
                __builder2.AddComponentParameter(93, "VisibleInColumnChooser", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(IsTypVisible)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(94, "\r\n        ");
                // Labelled "Teilg." with an icon header. In the cells, Teilgenommen takes
                // precedence over Abgesagt. Example: a row with both flags true shows only the
                // Teilgenommen icon, and a row with neither shows nothing.
                __builder2.OpenComponent<GridColumn>(95);
                __builder2.AddComponentParameter(96, "Field", (global::System.Object)(global::System.String)("Teilgenommen"));
                __builder2.AddComponentParameter(97, "Title", (global::System.Object)(global::System.String)("Teilg."));
                __builder2.AddComponentParameter(98, "Width", (global::System.Object)(global::System.String)("80px"));
                __builder2.AddComponentParameter(99, "TextAlign", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::Telerik.Blazor.ColumnTextAlign>>(global::Telerik.Blazor.ColumnTextAlign.Center)));
                __builder2.AddComponentParameter(100, "Visible", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.Boolean>>(IsTeilgenommenVisible)));
                __builder2.AddComponentParameter(101, "VisibleInColumnChooser", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(IsTeilgenommenVisible)));
                __builder2.AddAttribute(102, "HeaderTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<FontAwesomeIcon>(103);
                    __builder3.AddComponentParameter(104, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Teilgenommen));
                    __builder3.AddComponentParameter(105, "Title", (global::System.Object)(global::System.String)("Teilgenommen"));
                    __builder3.CloseComponent();
                }
                                                      ));
                __builder2.AddAttribute(106, "Template", (global::Microsoft.AspNetCore.Components.RenderFragment<global::System.Object>)((context) => (__builder3) => {
                    TeilnehmerLeistung teilnehmerLeistung = context as TeilnehmerLeistung;
                    if (teilnehmerLeistung != null)
                    {
                        // The check order decides which icon wins when both flags are set;
                        // swapping the branches would show Abgesagt instead.
                        if (teilnehmerLeistung.Teilgenommen)
                        {
                            __builder3.OpenComponent<FontAwesomeIcon>(107);
                            __builder3.AddComponentParameter(108, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Teilgenommen));
                            __builder3.AddComponentParameter(109, "Title", (global::System.Object)(global::System.String)("Teilgenommen"));
                            __builder3.CloseComponent();
                        }
                        else if (teilnehmerLeistung.Abgesagt)
                        {
                            __builder3.OpenComponent<FontAwesomeIcon>(110);
                            __builder3.AddComponentParameter(111, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Abgesagt));
                            __builder3.AddComponentParameter(112, "Title", (global::System.Object)(global::System.String)("Abgesagt"));
                            __builder3.CloseComponent();
                        }
                    }
                }
                                                                   ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(113, "\r\n        ");
                // Bound to SeminarEinheitDetail, but the cell displays that object's OrtMitUhrzeit
                // property. Only the Veranstaltung form shows it, through IsOrtVisible.
                __builder2.OpenComponent<GridColumn>(114);
                __builder2.AddComponentParameter(115, "Field", (global::System.Object)(global::System.String)("SeminarEinheitDetail"));
                __builder2.AddComponentParameter(116, "Title", (global::System.Object)(global::System.String)("Ort"));
                __builder2.AddComponentParameter(117, "Width", (global::System.Object)(global::System.String)("300px"));
                __builder2.AddComponentParameter(118, "Visible", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.Boolean>>(IsOrtVisible)));
                __builder2.AddComponentParameter(119, "VisibleInColumnChooser", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(IsOrtVisible)));
                // The null-conditional covers both a non-TeilnehmerLeistung item and a missing
                // SeminarEinheitDetail; in either case the cell stays empty. The local is named
                // Date even though it holds the detail object.
                __builder2.AddAttribute(120, "Template", (global::Microsoft.AspNetCore.Components.RenderFragment<global::System.Object>)((context) => (__builder3) => {
                    var Date = (context as TeilnehmerLeistung)?.SeminarEinheitDetail;
                    if (Date != null)
                    {
                        __builder3.AddContent(121, Date.OrtMitUhrzeit);
                    }
                }
                                                                        ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(122, "\r\n        ");
                // The only status column with no Visible parameter, so it shows in every role,
                // form and screen size. That matches the unconditional Bestanden entry in the
                // legend.
                __builder2.OpenComponent<GridColumn>(123);
                __builder2.AddComponentParameter(124, "Field", (global::System.Object)(global::System.String)("Bestanden"));
                __builder2.AddComponentParameter(125, "Title", (global::System.Object)(global::System.String)("Bestanden"));
                __builder2.AddComponentParameter(126, "Width", (global::System.Object)(global::System.String)("80px"));
                __builder2.AddComponentParameter(127, "TextAlign", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::Telerik.Blazor.ColumnTextAlign>>(global::Telerik.Blazor.ColumnTextAlign.Center)));
                __builder2.AddAttribute(128, "HeaderTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<FontAwesomeIcon>(129);
                    __builder3.AddComponentParameter(130, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Bestanden));
                    __builder3.AddComponentParameter(131, "Title", (global::System.Object)(global::System.String)("Bestanden"));
                    __builder3.CloseComponent();
                }
                                                      ));
                // An icon appears only for passed rows. The same rows also get "k-text-success"
                // from OnRowRenderHandler, so a passed result is marked twice.
                __builder2.AddAttribute(132, "Template", (global::Microsoft.AspNetCore.Components.RenderFragment<global::System.Object>)((context) => (__builder3) => {
                    TeilnehmerLeistung teilnehmerLeistung = context as TeilnehmerLeistung;
                    if (teilnehmerLeistung != null && teilnehmerLeistung.Bestanden)
                    {
                        __builder3.OpenComponent<FontAwesomeIcon>(133);
                        __builder3.AddComponentParameter(134, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Bestanden));
                        __builder3.AddComponentParameter(135, "Title", (global::System.Object)(global::System.String)("Bestanden"));
                        __builder3.CloseComponent();
                    }
                }
                                                                   ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(136, "\r\n        ");
                // Has no template, so the grid shows the field's default text. It follows the same
                // hide rules as Freigabe but ignores isHochschule.
                __builder2.OpenComponent<GridColumn>(137);
                __builder2.AddComponentParameter(138, "Field", (global::System.Object)(global::System.String)("Bewertung"));
                __builder2.AddComponentParameter(139, "Title", (global::System.Object)(global::System.String)("Bewertung"));
                __builder2.AddComponentParameter(140, "Width", (global::System.Object)(global::System.String)("100px"));
                __builder2.AddComponentParameter(141, "TextAlign", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::Telerik.Blazor.ColumnTextAlign>>(global::Telerik.Blazor.ColumnTextAlign.Center)));
                __builder2.AddComponentParameter(142, "Visible", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.Boolean>>(IsBewertungVisible)));
                __builder2.AddComponentParameter(143, "VisibleInColumnChooser", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(IsBewertungVisible)));
                __builder2.CloseComponent();
            }
            ), 144, (context) => (__builder2) => {
                // The detail template gets each TeilnehmerLeistung row. It hands that row's
                // Versuche list straight to TeilnehmerVersuche, which lists the attempts when the
                // row is expanded.
                if (context != null)
                {
                    var teilnehmerLeistung = context;
                    var loc = teilnehmerLeistung.Versuche;
                    // TeilnehmerVersuche receives the row's own Versuche list object as its
                    // parameter. Rows marked " no-children" by OnRowRenderHandler are the ones
                    // whose list is empty.
                    __builder2.OpenComponent<TeilnehmerVersuche>(145);
                    __builder2.AddComponentParameter(146, "Versuche", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerVersuch>>(loc)));
                    __builder2.CloseComponent();
                }
            }
            );
            __builder.AddMarkupContent(147, "\r\n");
            // The legend under the grid, laid out as a horizontal stack with 4px spacing. Each
            // entry pairs an icon with its label, matching the status columns above.
            __builder.OpenElement(148, "div");
            __builder.AddAttribute(149, "class", "mt-2");
            __builder.OpenComponent<TelerikStackLayout>(150);
            __builder.AddComponentParameter(151, "Orientation", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telerik.Blazor.StackLayoutOrientation>(global::Telerik.Blazor.StackLayoutOrientation.Horizontal)));
            __builder.AddComponentParameter(152, "HorizontalAlign", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telerik.Blazor.StackLayoutHorizontalAlign>(global::Telerik.Blazor.StackLayoutHorizontalAlign.Start)));
            __builder.AddComponentParameter(153, "Spacing", (global::System.Object)(global::System.String)("4px"));
            __builder.AddAttribute(154, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // Uses the same flag as the Angemeldet column, so the legend never explains an
                // icon the grid cannot show.
                if (IsAngemeldetVisible)
                {
                    __builder2.OpenElement(155, "div");
                    __builder2.OpenComponent<FontAwesomeIcon>(156);
                    __builder2.AddComponentParameter(157, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Angemeldet));
                    __builder2.AddComponentParameter(158, "Class", (global::System.Object)(global::System.String)("me-1"));
                    __builder2.AddComponentParameter(159, "Title", (global::System.Object)(global::System.String)("Angemeldet"));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(160, "<span class=\"fst-italic\">: Angemeldet</span>");
                    __builder2.CloseElement();
                }
                // Follows IsTeilgenommenVisible. It explains only the Teilgenommen icon, not the
                // Abgesagt icon that the same column can show.
                if (IsTeilgenommenVisible)
                {
                    __builder2.OpenElement(161, "div");
                    __builder2.OpenComponent<FontAwesomeIcon>(162);
                    __builder2.AddComponentParameter(163, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Teilgenommen));
                    __builder2.AddComponentParameter(164, "Class", (global::System.Object)(global::System.String)("me-1"));
                    __builder2.AddComponentParameter(165, "Title", (global::System.Object)(global::System.String)("Teilgenommen"));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(166, "<span class=\"fst-italic\">: Teilgenommen</span>");
                    __builder2.CloseElement();
                }
                // Always rendered, because the Bestanden column has no visibility condition and is
                // present in every layout.
                __builder2.OpenElement(167, "div");
                __builder2.OpenComponent<FontAwesomeIcon>(168);
                __builder2.AddComponentParameter(169, "IconClass", (global::System.Object)(global::System.String)(fontawesome.Bestanden));
                __builder2.AddComponentParameter(170, "Class", (global::System.Object)(global::System.String)("me-1"));
                __builder2.AddComponentParameter(171, "Title", (global::System.Object)(global::System.String)("Bestanden"));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(172, "<span class=\"fst-italic\">: Bestanden</span>");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}

/*
 * Shows the parent's list of VoraussetzungInfo items as a grid whose last column picks, for each
 * row, an upload button, a contract-signing button, a status message or a status icon. Two media
 * queries keep IsSmallDown and isExtraLarge current. On small screens the explanation and status
 * columns are hidden and their content moves into the name cell; the extra-large flag decides
 * whether the upload window opens normal or maximized. An upload click goes through
 * OpenUploadWindow, which loads the row's upload details into SelectedVoraussetzung before showing
 * the modal window that hosts StudentAkteUpload. Contract actions are passed up to the parent
 * through OnOpenVertragsEditor and StudentAkteIdChanged.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Security.Authentication;
using System.Text.Json;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace A1TeilnehmerLibrary.Shared.Anmeldecenter
{
    public class VoraussetzungenTable : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Defaults to an empty list, so the grid's OrderBy and the tooltip lookup have a list to
        /// work on when the parent sets nothing.
        /// </summary>
        [Parameter]
        public List<VoraussetzungInfo> VoraussetzungInfosItems { get; set; } = new List<VoraussetzungInfo>();
        /// <summary>
        /// Raised with this component's own StudentAkteId, not a new value, by the "Zu den
        /// Verträgen" button and by StudentAkteIdChangedHandler; the parent decides what to do with
        /// it.
        /// </summary>
        [Parameter]
        public EventCallback<int> StudentAkteIdChanged { get; set; }
        /// <summary>
        /// Receives the row's StudentVoraussetzungenUploadId from the "Vertrag unterschreiben"
        /// buttons; the small-screen cell can pass it while it is null, but the status column only
        /// passes it when it has a value.
        /// </summary>
        [Parameter]
        public EventCallback<int?> OnOpenVertragsEditor { get; set; }
        [Parameter]
        public int StudentAkteId { get; set; }
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public bool IsVertrag { get; set; }
        /// <summary>
        /// Set only by the small-down media query, not by the parent; while true, the name column
        /// carries the explanation and the action that the two hidden columns would show.
        /// </summary>
        public bool IsSmallDown { get; set; }
        /// <summary>
        /// The row whose uploads the window shows. OpenUploadWindow replaces it, and both the
        /// window title and StudentAkteUpload read it.
        /// </summary>
        AktenVoraussetzung SelectedVoraussetzung { get; set; }
        /// <summary>
        /// Starts false, so until the media query reports, windowState is Maximized and only the
        /// Close action is offered.
        /// </summary>
        bool isExtraLarge { get; set; }
        /// <summary>
        /// Set true by OpenUploadWindow after a successful load, and back to false by the window's
        /// VisibleChanged when the user closes it.
        /// </summary>
        bool showUploadWindow { get; set; }
        /// <summary>
        /// Recomputed on each render: a window on an extra-large screen opens at its "lg" size, and
        /// on any smaller screen it fills the viewport.
        /// </summary>
        WindowState windowState => isExtraLarge ? WindowState.Normal : WindowState.Maximized;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<TelerikMediaQuery>(0);
            __builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            // The callback is created with this component as receiver, so each breakpoint change
            // re-renders the grid with the new column layout.
            __builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => { IsSmallDown = matches; }));
            __builder.CloseComponent();

            __builder.OpenComponent<TelerikMediaQuery>(4);
            __builder.AddComponentParameter(5, "Media", WindowBreakPoints.ExtraLarge);
            __builder.AddComponentParameter(6, "OnChange", EventCallback.Factory.Create<bool>(this, matches => { isExtraLarge = matches; }));
            __builder.CloseComponent();

            __builder.OpenComponent<TelerikWindow>(8);
            __builder.AddComponentParameter(9, "State", windowState);
            __builder.AddComponentParameter(10, "Size", "lg");
            __builder.AddComponentParameter(11, "Modal", true);
            __builder.AddComponentParameter(12, "MaxHeight", "100vH");
            __builder.AddComponentParameter(13, "CloseOnOverlayClick", true);
            __builder.AddComponentParameter(14, "Visible", showUploadWindow);
            // Writes the window's own close, from the Close action or an overlay click, back into
            // showUploadWindow; without it, the next render would pass Visible = true again and
            // reopen the window.
            __builder.AddComponentParameter(15, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { showUploadWindow = value; }));
            __builder.AddAttribute(16, "WindowTitle", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenElement(17, "span");
                titleBuilder.AddAttribute(18, "class", "text-truncate");
                titleBuilder.AddContent(19, " Uploads - ");
                // Reads SelectedVoraussetzung, which OpenUploadWindow assigns before it sets
                // showUploadWindow to true.
                titleBuilder.AddContent(20, SelectedVoraussetzung.Name);
                titleBuilder.CloseElement();
            }));
            __builder.AddAttribute(21, "WindowActions", (RenderFragment)(actionsBuilder =>
            {
                // Maximize is offered only on extra-large screens, where the window starts in its
                // normal size; on smaller screens it is already maximized, so Close is the only
                // action.
                if (isExtraLarge)
                {
                    actionsBuilder.OpenComponent<WindowAction>(22);
                    actionsBuilder.AddComponentParameter(23, "Name", "Maximize");
                    actionsBuilder.AddComponentParameter(24, "Title", "Maximieren");
                    actionsBuilder.CloseComponent();
                    actionsBuilder.OpenComponent<WindowAction>(26);
                    actionsBuilder.AddComponentParameter(27, "Name", "Close");
                    actionsBuilder.AddComponentParameter(28, "Title", "Schliessen");
                    actionsBuilder.CloseComponent();
                }
                else
                {
                    actionsBuilder.OpenComponent<WindowAction>(29);
                    actionsBuilder.AddComponentParameter(30, "Name", "Close");
                    actionsBuilder.AddComponentParameter(31, "Title", "Schliessen");
                    actionsBuilder.CloseComponent();
                }
            }));
            __builder.AddAttribute(32, "WindowContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<StudentAkteUpload>(33);
                contentBuilder.AddComponentParameter(34, "CanUpload", true);
                contentBuilder.AddComponentParameter(35, "Voraussetzung", SelectedVoraussetzung);
                contentBuilder.CloseComponent();
            }));
            __builder.CloseComponent();

            __builder.OpenComponent<TelerikTooltip>(37);
            __builder.AddComponentParameter(38, "TargetSelector", ".info-btn");
            __builder.AddComponentParameter(39, "ShowOn", TooltipShowEvent.Click);
            __builder.AddComponentParameter(40, "Position", TooltipPosition.Bottom);
            // Opens on click for any element with the info-btn class. It takes the clicked
            // element's id data attribute and looks up the first item whose Name equals it; with
            // no attributes, no match or a null Info, the tooltip renders empty.
            __builder.AddAttribute(41, "Template", (RenderFragment<TooltipTemplateContext>)(context => tooltipBuilder =>
            {
                var attributes = context.DataAttributes;
                VoraussetzungInfo c = null;
                if (attributes != null && attributes.ContainsKey("id"))
                {
                    c = VoraussetzungInfosItems.FirstOrDefault(s => s.Name == attributes["id"]);
                }
                if (c != null && c.Info != null)
                {
                    tooltipBuilder.OpenElement(42, "p");
                    // MarkupString inserts Info as raw HTML without encoding, so any formatting
                    // stored in Info is rendered.
                    tooltipBuilder.AddContent(43, new MarkupString(c.Info));
                    tooltipBuilder.CloseElement();
                }
            }));
            __builder.CloseComponent();

            __builder.OpenElement(45, "h5");
            __builder.AddAttribute(46, "class", "p-2");
            __builder.AddContent(47, Title);
            __builder.CloseElement();

            __builder.OpenComponent<TelerikGrid<VoraussetzungInfo>>(49);
            // Sorting on Checked puts unchecked rows (false) before checked ones, with Ranking
            // ordering rows within each group. For example, (checked, 1), (unchecked, 2),
            // (unchecked, 1) display as (unchecked, 1), (unchecked, 2), (checked, 1).
            __builder.AddComponentParameter(50, "Data", VoraussetzungInfosItems.OrderBy(o => o.Checked).ThenBy(o => o.Ranking));
            __builder.AddComponentParameter(51, "OnRowRender", (Action<GridRowRenderEventArgs>)OnRowRenderHandler);
            __builder.AddAttribute(52, "GridColumns", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<GridColumn>(53);
                columnsBuilder.AddComponentParameter(54, "Field", "Name");
                columnsBuilder.AddComponentParameter(55, "Title", "Dokument");
                columnsBuilder.AddAttribute(56, "Template", (RenderFragment<object>)(context => cellBuilder =>
                {
                    // The grid hands the row over as object; anything that is not a
                    // VoraussetzungInfo leaves the cell empty.
                    var voraus = context as VoraussetzungInfo;
                    if (voraus != null)
                    {
                        cellBuilder.OpenElement(57, "div");
                        cellBuilder.AddAttribute(58, "class", "text-wrap");
                        cellBuilder.OpenElement(59, "div");
                        cellBuilder.AddContent(60, voraus.Name);
                        cellBuilder.CloseElement();
                        // Stands in for the hidden Erläuterung and Bearbeitungsstatus columns by
                        // adding the explanation text and the row's action under the name.
                        if (IsSmallDown)
                        {
                            cellBuilder.OpenElement(61, "div");
                            cellBuilder.AddAttribute(62, "class", "k-bg-light rounded small p-2 mb-2 text-wrap mt-2");
                            cellBuilder.AddContent(63, new MarkupString(voraus.Info));
                            cellBuilder.CloseElement();
                            cellBuilder.OpenElement(65, "div");
                            // Checks run in this order: upload button; partner still has to sign;
                            // participant signs (with a button even when
                            // StudentVoraussetzungenUploadId is null); internal processing;
                            // otherwise the status icon. An unchecked, internal row that needs the
                            // participant's signature and has no upload id therefore gets a button
                            // passing null here, where the status column shows "Zu den Verträgen".
                            if (!voraus.Checked && voraus.Upload && !voraus.UploadIntern)
                            {
                                cellBuilder.OpenComponent<TelerikButton>(66);
                                cellBuilder.AddComponentParameter(67, "ButtonType", ButtonType.Button);
                                cellBuilder.AddComponentParameter(68, "Icon", SvgIcon.Upload);
                                // The lambda captures this row's voraus, so each button loads the
                                // uploads of its own row.
                                cellBuilder.AddComponentParameter(69, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenUploadWindow(voraus.StudentVoraussetzungId)));
                                cellBuilder.AddAttribute(70, "ChildContent", (RenderFragment)(buttonBuilder =>
                                {
                                    buttonBuilder.AddContent(71, voraus.IconTitle);
                                }));
                                cellBuilder.CloseComponent();
                            }
                            else if (voraus.NeedBildungspartnerUnterschrift)
                            {
                                cellBuilder.AddMarkupContent(72, "<div>Der Vertragspartner hat noch nicht unterschrieben.</div>");
                            }
                            else if (voraus.NeedTeilnehmerUnterschrift)
                            {
                                cellBuilder.OpenElement(73, "div");
                                cellBuilder.OpenComponent<TelerikButton>(74);
                                cellBuilder.AddComponentParameter(75, "ButtonType", ButtonType.Button);
                                cellBuilder.AddComponentParameter(76, "Icon", SvgIcon.Upload);
                                cellBuilder.AddComponentParameter(77, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await OnOpenVertragsEditor.InvokeAsync(voraus.StudentVoraussetzungenUploadId)));
                                cellBuilder.AddAttribute(78, "ChildContent", (RenderFragment)(buttonBuilder =>
                                {
                                    buttonBuilder.AddContent(79, "Vertrag unterschreiben");
                                }));
                                cellBuilder.CloseComponent();
                                cellBuilder.CloseElement();
                            }
                            else if (!voraus.Checked && voraus.UploadIntern)
                            {
                                cellBuilder.AddMarkupContent(80, "<div>Der Vertrag wird bearbeitet.</div>");
                            }
                            else
                            {
                                // Covers checked rows and unchecked rows that need neither an
                                // upload, a signature nor internal processing.
                                cellBuilder.AddContent(124, StatusIcon(voraus));
                            }
                            cellBuilder.CloseElement();
                        }
                        cellBuilder.CloseElement();
                    }
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(82);
                columnsBuilder.AddComponentParameter(83, "Field", "Info");
                columnsBuilder.AddComponentParameter(84, "Title", "Erläuterung");
                // Hidden on small screens, where the name cell already shows the same Info text.
                columnsBuilder.AddComponentParameter(85, "Visible", (bool?)!IsSmallDown);
                columnsBuilder.AddAttribute(86, "Template", (RenderFragment<object>)(context => cellBuilder =>
                {
                    var item = context as VoraussetzungInfo;
                    if (item != null)
                    {
                        cellBuilder.OpenElement(87, "div");
                        cellBuilder.AddContent(88, new MarkupString(item.Info));
                        cellBuilder.CloseElement();
                    }
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(90);
                columnsBuilder.AddComponentParameter(91, "Field", "Checked");
                columnsBuilder.AddComponentParameter(92, "Title", "Bearbeitungsstatus");
                columnsBuilder.AddComponentParameter(93, "Visible", (bool?)!IsSmallDown);
                columnsBuilder.AddAttribute(94, "Template", (RenderFragment<object>)(context => cellBuilder =>
                {
                    var voraus = context as VoraussetzungInfo;
                    if (voraus == null)
                    {
                        return;
                    }
                    // Rows that the participant uploads themselves (Upload set, UploadIntern not
                    // set) and that are not yet checked get an upload button labelled with the
                    // row's IconTitle.
                    if (!voraus.Checked && voraus.Upload && !voraus.UploadIntern)
                    {
                        cellBuilder.OpenComponent<TelerikButton>(95);
                        cellBuilder.AddComponentParameter(96, "ButtonType", ButtonType.Button);
                        cellBuilder.AddComponentParameter(97, "Icon", SvgIcon.Upload);
                        cellBuilder.AddComponentParameter(98, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenUploadWindow(voraus.StudentVoraussetzungId)));
                        cellBuilder.AddAttribute(99, "ChildContent", (RenderFragment)(buttonBuilder =>
                        {
                            buttonBuilder.AddContent(100, voraus.IconTitle);
                        }));
                        cellBuilder.CloseComponent();
                    }
                    else if (!voraus.Checked && voraus.UploadIntern)
                    {
                        if (voraus.NeedBildungspartnerUnterschrift)
                        {
                            cellBuilder.AddMarkupContent(101, "<div>Der Vertragspartner hat noch nicht unterschrieben.</div>");
                        }
                        else if (voraus.NeedTeilnehmerUnterschrift)
                        {
                            // With an upload id, the parent's contract editor opens that document
                            // directly; without one, the button only raises StudentAkteIdChanged
                            // so that the parent can lead to the contracts.
                            if (voraus.StudentVoraussetzungenUploadId.HasValue)
                            {
                                cellBuilder.OpenElement(102, "div");
                                cellBuilder.OpenComponent<TelerikButton>(103);
                                cellBuilder.AddComponentParameter(104, "ButtonType", ButtonType.Button);
                                cellBuilder.AddComponentParameter(105, "Icon", SvgIcon.Upload);
                                cellBuilder.AddComponentParameter(106, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await OnOpenVertragsEditor.InvokeAsync(voraus.StudentVoraussetzungenUploadId)));
                                cellBuilder.AddAttribute(107, "ChildContent", (RenderFragment)(buttonBuilder =>
                                {
                                    buttonBuilder.AddContent(108, "Vertrag unterschreiben");
                                }));
                                cellBuilder.CloseComponent();
                                cellBuilder.CloseElement();
                            }
                            else
                            {
                                cellBuilder.OpenElement(109, "div");
                                cellBuilder.OpenComponent<TelerikButton>(110);
                                cellBuilder.AddComponentParameter(111, "ButtonType", ButtonType.Button);
                                cellBuilder.AddComponentParameter(112, "Icon", SvgIcon.Upload);
                                cellBuilder.AddComponentParameter(113, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StudentAkteIdChanged.InvokeAsync(StudentAkteId)));
                                cellBuilder.AddAttribute(114, "ChildContent", (RenderFragment)(buttonBuilder =>
                                {
                                    buttonBuilder.AddMarkupContent(115, "Zu den Verträgen");
                                }));
                                cellBuilder.CloseComponent();
                                cellBuilder.CloseElement();
                            }
                        }
                        else if (voraus.DokumentVorhanden)
                        {
                            cellBuilder.AddMarkupContent(116, "<div>Der Vertrag wird bearbeitet.</div>");
                        }
                        else
                        {
                            cellBuilder.AddMarkupContent(117, "<div>Der Vertrag liegt noch nicht vor.</div>");
                        }
                    }
                    else
                    {
                        // Reached for checked rows and for unchecked rows that neither take a
                        // participant upload nor are handled internally.
                        cellBuilder.AddContent(118, StatusIcon(voraus));
                    }
                }));
                columnsBuilder.CloseComponent();
            }));
            __builder.CloseComponent();
        }

        /// <summary>
        /// The plain status of a row, its icon and title; the status column and the small-screen
        /// cell both show it.
        /// </summary>
        private static RenderFragment StatusIcon(VoraussetzungInfo voraus) => cellBuilder =>
        {
            cellBuilder.OpenElement(118, "span");
            cellBuilder.AddAttribute(119, "class", voraus.IconClass);
            cellBuilder.OpenElement(120, "i");
            cellBuilder.AddAttribute(121, "class", voraus.Icon);
            cellBuilder.CloseElement();
            // Keeps a space between the icon element and the title text.
            cellBuilder.AddContent(122, " ");
            cellBuilder.AddContent(123, voraus.IconTitle);
            cellBuilder.CloseElement();
        };

        /// <summary>
        /// The parameter is not used; the callback always carries the current StudentAkteId.
        /// </summary>
        public async Task StudentAkteIdChangedHandler(int? voraussetzungId)
        {
            await StudentAkteIdChanged.InvokeAsync(StudentAkteId);
        }

        /// <summary>
        /// Awaited through the button's EventCallback, so the component re-renders after this
        /// method finishes and the window appears with the new SelectedVoraussetzung.
        /// </summary>
        public async Task OpenUploadWindow(int? studentVoraussetzungId)
        {
            // A null id is sent as -1, because the service call takes a plain int.
            var result = await teilnehmerService.GetStudentVoraussetungUploadInfos(studentVoraussetzungId ?? -1);
            // Assigned before the status check, so after a failed call SelectedVoraussetzung holds
            // whatever data that call returned while the window stays closed.
            SelectedVoraussetzung = result.data;
            if (result.responseMessage.IsSuccessStatusCode)
            {
                showUploadWindow = true;
            }
            else
            {
                // On a failed response the window stays hidden and the user only sees this alert.
                await Dialogs.AlertAsync("Fehler bei der Verbindung zum Datendienst. Bitte versuchen Sie es später noch einmal.", "Fehler");

            }
        }
        /// <summary>
        /// Called by the grid for each row; it copies the item's RowClass onto the row so that each
        /// row can carry its own CSS class.
        /// </summary>
        public void OnRowRenderHandler(GridRowRenderEventArgs args)
        {
            var item = args.Item as VoraussetzungInfo;

            if (item != null)
            {
                args.Class = item.RowClass;
            }
        }
    }
}

/*
 * Shows a participant's open contracts as a Telerik grid with one row per contract: a description,
 * the contract partner's signature state and the participant's own state or action. Both status
 * cells are worked out from `StatusId` and the role and completion flags in `Unterschriften`.
 * Clickable cells lead to `OpenDokument`. It either opens the finished document in a new browser
 * tab through JS interop or passes the upload id to the parent through `OnOpenVertragsEditor`.
 * `CloseWindow` marks the participant's signatures on `CurrentVertrag` complete, shows a success
 * notification and hides the window.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Telerik.Blazor;
using Microsoft.JSInterop;
using Blazored.LocalStorage;
using Telerik.FontIcons;
using A1TeilnehmerLibrary.Classes;

namespace A1TeilnehmerLibrary.Shared.Anmeldecenter
{
    public class VertragsListe : TeilnehmerComponentBaseClass
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// A null or empty list renders nothing at all, not even an empty grid.
        /// </summary>
        [Parameter, EditorRequired] public List<BildungspartnerOffenerVertragViewModel> VertraegeList { get; set; }
        /// <summary>
        /// Receives the `StudentVoraussetzungenUploadId` of a contract whose signatures are not all
        /// complete, so the parent can open the signing editor.
        /// </summary>
        [Parameter] public EventCallback<int?> OnOpenVertragsEditor { get; set; }

        public Telerik.Blazor.Components.TelerikWindow window;
        public string GridHeight { get; set; } = "600px";
        private string _browserHeight;
        public string SaveUrl { get; set; }
        private bool IsLoading { get; set; }

        /// <summary>
        /// `CloseWindow` marks this contract's participant signatures complete.
        /// </summary>
        public BildungspartnerOffenerVertragViewModel CurrentVertrag { get; set; } = new BildungspartnerOffenerVertragViewModel();
        public bool isWindowVisible { get; set; }
        public WindowState WindowState { get; set; } = WindowState.Maximized;
        public string WindowHeight { get; set; } = "600px";

        public string EditorUrl { get; set; } = "";

        private TelerikNotification NotificationComponent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // `OpenDokument`'s error path relies on this early return: clearing the list makes the
            // whole component render empty.
            if (VertraegeList?.Any() != true)
            {
                return;
            }

            // While loading, a skeleton placeholder takes the grid's place.
            if (IsLoading)
            {
                builder.OpenComponent<GridSkeleton>(0);
                builder.CloseComponent();
                return;
            }

            // Sequence numbers are fixed constants so Blazor's diffing can match frames across
            // renders.
            builder.OpenComponent<TelerikGrid<BildungspartnerOffenerVertragViewModel>>(1);
            builder.AddComponentParameter(2, "Data", VertraegeList);
            builder.AddComponentParameter(3, "Pageable", false);
            builder.AddComponentParameter(4, "PageSize", 30);
            builder.AddComponentParameter(5, "RowHeight", 60m);
            builder.AddComponentParameter(6, "OnRowRender", new Action<GridRowRenderEventArgs>(OnRowRenderHandler));
            builder.AddComponentParameter(7, "Groupable", false);
            builder.AddComponentParameter(8, "Sortable", true);
            builder.AddComponentParameter(9, "SortMode", SortMode.Multiple);
            builder.AddComponentParameter(10, "Resizable", true);
            builder.AddComponentParameter(11, "SelectionMode", GridSelectionMode.Single);
            // The column fragment has its own builder, so its sequence numbering starts again at
            // 0.
            builder.AddComponentParameter(12, "GridColumns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<GridColumn>(0);
                columns.AddComponentParameter(1, "Field", "Beschreibung");
                columns.AddComponentParameter(2, "Title", "Beschreibung");
                columns.CloseComponent();

                columns.OpenComponent<GridColumn>(3);
                columns.AddComponentParameter(4, "Title", "Vertragspartner");
                // The template gets the row as an object; the type check leaves the cell empty for
                // any other item type.
                columns.AddAttribute(5, "Template", (RenderFragment<object>)(context => cell =>
                {
                    if (context is BildungspartnerOffenerVertragViewModel vertrag)
                    {
                        RenderVertragspartnerStatus(cell, vertrag);
                    }
                }));
                columns.CloseComponent();

                columns.OpenComponent<GridColumn>(6);
                columns.AddComponentParameter(7, "Title", "Teilnehmer");
                columns.AddAttribute(8, "Template", (RenderFragment<object>)(context => cell =>
                {
                    if (context is BildungspartnerOffenerVertragViewModel vertrag)
                    {
                        RenderTeilnehmerStatus(cell, vertrag);
                    }
                }));
                columns.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderVertragspartnerStatus(RenderTreeBuilder builder, BildungspartnerOffenerVertragViewModel vertrag)
        {
            // Once a contract has a `StatusId`, this column stays blank and the participant column
            // shows a download link instead.
            if (vertrag.StatusId.HasValue)
            {
                return;
            }

            // Branch order decides mixed cases. For example, one completed and one pending partner
            // signature give "Unterschrift fehlt". Only a contract with no partner signatures at
            // all reaches the last text.
            if (vertrag.Unterschriften.Any(a => !a.IsSignComplete && a.IsBildungspartner))
            {
                builder.AddMarkupContent(0, "<span><i class=\"fad fa-ban text-success\"></i> Unterschrift fehlt</span>");
            }
            else if (vertrag.Unterschriften.Any(a => a.IsSignComplete && a.IsBildungspartner))
            {
                builder.AddMarkupContent(1, "<span><i class=\"fad fa-check text-success\"></i> Bereits Unterschrieben</span>");
            }
            else
            {
                builder.AddMarkupContent(2, "<span><i class=\"fas fa-ban text-danger\"></i> Keine Unterschrift nötig</span>");
            }
        }

        private void RenderTeilnehmerStatus(RenderTreeBuilder builder, BildungspartnerOffenerVertragViewModel viewModel)
        {
            // A contract with a status offers its file for download, labelled with `FileName`.
            if (viewModel.StatusId.HasValue)
            {
                builder.OpenElement(0, "span");
                builder.AddAttribute(1, "style", "cursor:pointer;");
                builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDokument(viewModel)));
                builder.AddMarkupContent(3, "<i class=\"fad fa-file-download theme-color\"></i> Download ");
                builder.AddContent(4, viewModel.FileName);
                builder.CloseElement();
                return;
            }

            // The signing link appears only when the participant has a pending signature and the
            // partner either has no signature or has at least one completed one. Example:
            // participant pending and partner signed gives the edit link with `Name`. Participant
            // pending and partner only pending falls through to the last branch.
            if (viewModel.Unterschriften.Any(a => !a.IsSignComplete && a.IsAuszubildener)
                && (!viewModel.Unterschriften.Any(a => a.IsBildungspartner)
                    || viewModel.Unterschriften.Any(a => a.IsSignComplete && a.IsBildungspartner)))
            {
                builder.OpenElement(5, "span");
                builder.AddAttribute(6, "style", "cursor:pointer;");
                builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDokument(viewModel)));
                builder.AddMarkupContent(8, "<i class=\"fad fa-file-edit theme-color\"></i> ");
                builder.AddContent(9, viewModel.Name);
                builder.CloseElement();
                return;
            }

            // Any completed participant signature shows this link once the case above has not
            // matched. That includes a participant with one pending signature whose partner
            // signature is still pending.
            if (viewModel.Unterschriften.Any(a => a.IsSignComplete && a.IsAuszubildener))
            {
                builder.OpenElement(10, "span");
                builder.AddAttribute(11, "style", "cursor:pointer;");
                builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDokument(viewModel)));
                builder.AddMarkupContent(13, "<i class=\"fad fa-file-download text-success\"></i> Bereits Unterschrieben");
                builder.CloseElement();
                return;
            }

            // No participant signature at all means nothing to sign.
            if (!viewModel.Unterschriften.Any(a => a.IsAuszubildener))
            {
                builder.AddMarkupContent(14, "<span><i class=\"fas fa-ban text-danger\"></i> Keine Unterschrift nötig</span>");
                return;
            }

            // The only case left here is a pending participant signature while the partner has
            // only pending signatures; if this also fails, the cell stays empty.
            if (viewModel.Unterschriften.Any(a => !a.IsSignComplete && a.IsBildungspartner))
            {
                builder.AddMarkupContent(15, "<span><i class=\"fad fa-ban text-success\"></i> Der Vertragspartner hat noch nicht unterschrieben</span>");
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Set only once, after the first render, from the service's base address.
                SaveUrl = teilnehmerService.BaseAddress + "api/upload/save";
            }
        }
        private void OnRowRenderHandler(GridRowRenderEventArgs args)
        {
            if (args.Item is BildungspartnerOffenerVertragViewModel viewModel)
            {
                // Null gives warning, 1 and 4 give success, 2 gives info, 3 gives danger; any
                // other value gets no class.
                args.Class = viewModel.StatusId switch
                {
                    null => "text-warning",
                    1 => "text-success",
                    2 => "text-info",
                    3 => "text-danger",
                    4 => "text-success",
                    _ => ""
                };
            }
        }
        private async Task OpenDokument(BildungspartnerOffenerVertragViewModel model)
        {
            // `All` is true for an empty list, so a contract without signature entries takes the
            // download path.
            if (model.Unterschriften.All(a => a.IsSignComplete))
            {
                var (response, url) = await teilnehmerService.GetVertragsDokumentAsync(model.StudentVoraussetzungenUploadId);

                if (response.IsSuccessStatusCode)
                {
                    // Calls the browser's global `open` with a relative "material/" path and
                    // "_blank", so the document opens in a new tab.
                    await JSRuntime.InvokeVoidAsync("open", new object[] { "material/" + url, "_blank" });
                }
                else
                {
                    // Emptying the list makes `BuildRenderTree` return early, so the grid
                    // disappears at the re-render below.
                    VertraegeList = [];
                    await Dialogs.AlertAsync($"Fehler bei der Verbindung zum Datendienst. Bitte versuchen Sie es später noch einmal.",
                      "Fehler");
                }


            }
            else
            {
                // Not every signature is complete, so the parent decides how to open the editor
                // for this upload id.
                await OnOpenVertragsEditor.InvokeAsync(model.StudentVoraussetzungenUploadId);
            }

            // Re-renders in every branch, so a cleared list or changed data shows up at once.
            await InvokeAsync(StateHasChanged);
        }
        private void WindowStateChange(WindowState windowState)
        {
            this.WindowState = windowState;
            // The stored browser height is cleared whenever the window state changes.
            _browserHeight = null;
        }
        private async Task CloseWindow()
        {

            // Sets the flags in place on the contract's own signature objects, so the status cells
            // reflect the signing at the next render; `ToList` is needed because `ForEach` is a
            // `List<T>` method.
            CurrentVertrag.Unterschriften.Where(a => a.IsAuszubildener).ToList().ForEach(a => a.IsSignComplete = true);

            // The null-conditional call skips the message if the notification reference is not
            // set; it closes itself after 3000 ms.
            NotificationComponent?.Show(new NotificationModel
            {
                Text = $"Das Dokument wurde erfolgreich signiert.",
                ThemeColor = "success",
                CloseAfter = 3000
            });

            isWindowVisible = false;
            await InvokeAsync(StateHasChanged);

        }
    }
}

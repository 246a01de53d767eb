/*
 * Opens a Telerik grid whose item type is taken from the data it is given, and passes it its row
 * hook, data, selection mode, state-init callback, paging, sorting, aggregates and columns.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace __Blazor.A1TeilnehmerLibrary.Shared.Zahlungen
{
    /// <summary>
    /// The Razor compiler's type-inference helper that the render code of Zahlungen calls: opens
    /// the payments grid with the item type of its data.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// Each argument follows its own sequence number. TItem is taken from the data sequence, so
        /// the grid and its state callback share one item type.
        /// </summary>
        public static void CreateTelerikGrid_0<TItem>(RenderTreeBuilder __builder, int seq, int __seq0, Action<GridRowRenderEventArgs> __arg0, int __seq1, IEnumerable<TItem> __arg1, int __seq2, GridSelectionMode __arg2, int __seq3, EventCallback<GridStateEventArgs<TItem>> __arg3, int __seq4, bool __arg4, int __seq5, bool __arg5, int __seq6, RenderFragment __arg6, int __seq7, RenderFragment __arg7)
        {
            __builder.OpenComponent<TelerikGrid<TItem>>(seq);
            __builder.AddComponentParameter(__seq0, "OnRowRender", __arg0);
            __builder.AddComponentParameter(__seq1, "Data", __arg1);
            __builder.AddComponentParameter(__seq2, "SelectionMode", __arg2);
            __builder.AddComponentParameter(__seq3, "OnStateInit", __arg3);
            __builder.AddComponentParameter(__seq4, "Pageable", __arg4);
            __builder.AddComponentParameter(__seq5, "Sortable", __arg5);
            __builder.AddComponentParameter(__seq6, "GridAggregates", __arg6);
            __builder.AddComponentParameter(__seq7, "GridColumns", __arg7);
            // Every parameter must be added between the open above and this close to belong to the
            // grid.
            __builder.CloseComponent();
        }
    }
}

/*
 * Each helper opens one Telerik component, adds its parameters under the names the component
 * declares and closes it again. OpenComponent and CloseComponent must stay paired, or the render
 * tree is malformed. The caller supplies one sequence number for the component and one for each
 * parameter. These numbers let the renderer match frames between renders, so they must stay
 * constant for a given call site.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace __Blazor.A1TeilnehmerLibrary.Shared.TeilnehmerLeistungen
{
    /// <summary>
    /// The Razor compiler's type-inference helpers that the render code of TeilnehmerLeistungen
    /// calls: open the grid with the item type of its data and the date picker with the type of
    /// its value.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// TItem is inferred from the data sequence and must also fit the
        /// GridStateEventArgs&lt;TItem&gt; callback and the RenderFragment&lt;TItem&gt; detail
        /// template, so data of one type cannot be paired with a callback for another. Parameter
        /// names are matched to the grid's properties by string, so a misspelled one fails only at
        /// render time.
        /// </summary>
        public static void CreateTelerikGrid_0<TItem>(RenderTreeBuilder __builder, int seq, int __seq0, IEnumerable<TItem> __arg0, int __seq1, Action<GridRowRenderEventArgs> __arg1, int __seq2, bool __arg2, int __seq3, bool __arg3, int __seq4, bool __arg4, int __seq5, SortMode __arg5, int __seq6, string __arg6, int __seq7, EventCallback<GridStateEventArgs<TItem>> __arg7, int __seq8, RenderFragment __arg8, int __seq9, RenderFragment __arg9, int __seq10, RenderFragment<TItem> __arg10)
        {
            __builder.OpenComponent<TelerikGrid<TItem>>(seq);
            __builder.AddComponentParameter(__seq0, "Data", __arg0);
            __builder.AddComponentParameter(__seq1, "OnRowRender", __arg1);
            __builder.AddComponentParameter(__seq2, "Pageable", __arg2);
            __builder.AddComponentParameter(__seq3, "Sortable", __arg3);
            __builder.AddComponentParameter(__seq4, "Resizable", __arg4);
            __builder.AddComponentParameter(__seq5, "SortMode", __arg5);
            __builder.AddComponentParameter(__seq6, "Class", __arg6);
            __builder.AddComponentParameter(__seq7, "OnStateInit", __arg7);
            __builder.AddComponentParameter(__seq8, "GridToolBarTemplate", __arg8);
            __builder.AddComponentParameter(__seq9, "GridColumns", __arg9);
            __builder.AddComponentParameter(__seq10, "DetailTemplate", __arg10);
            __builder.CloseComponent();
        }

        /// <summary>
        /// Value, ValueChanged and ValueExpression together form a two-way binding. ValueChanged
        /// reports the picked date back, and ValueExpression names the bound field so that form
        /// validation can find it. OnChange takes an EventCallback&lt;object&gt;, so it receives
        /// the value untyped.
        /// </summary>
        public static void CreateTelerikDatePicker_1<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, EventCallback<object> __arg1, int __seq2, TValue __arg2, int __seq3, EventCallback<TValue> __arg3, int __seq4, Expression<Func<TValue>> __arg4)
        {
            __builder.OpenComponent<TelerikDatePicker<TValue>>(seq);
            __builder.AddComponentParameter(__seq0, "Id", __arg0);
            __builder.AddComponentParameter(__seq1, "OnChange", __arg1);
            __builder.AddComponentParameter(__seq2, "Value", __arg2);
            __builder.AddComponentParameter(__seq3, "ValueChanged", __arg3);
            __builder.AddComponentParameter(__seq4, "ValueExpression", __arg4);
            __builder.CloseComponent();
        }
    }
}

/*
 * Opens a Telerik carousel for TeilnehmerNextTermine, inferring TItem from the data so that the
 * slide template receives items of that type. It then sets arrows, paging, start page, height and
 * class before closing the component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace __Blazor.A1TeilnehmerLibrary.Shared.TeilnehmerNextTermine
{
    /// <summary>
    /// The Razor compiler's type-inference helper that the render code of TeilnehmerNextTermine
    /// calls: opens the carousel with the item type of its data.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// The two Boolean arguments map by position, __arg1 to Arrows and __arg2 to Pageable, so
        /// swapping them at the call site still compiles but changes the behaviour.
        /// </summary>
        public static void CreateTelerikCarousel_0<TItem>(RenderTreeBuilder __builder, int seq, int __seq0, IEnumerable<TItem> __arg0, int __seq1, bool __arg1, int __seq2, bool __arg2, int __seq3, int __arg3, int __seq4, string __arg4, int __seq5, string __arg5, int __seq6, RenderFragment<TItem> __arg6)
        {
            __builder.OpenComponent<TelerikCarousel<TItem>>(seq);
            __builder.AddComponentParameter(__seq0, "Data", __arg0);
            __builder.AddComponentParameter(__seq1, "Arrows", __arg1);
            __builder.AddComponentParameter(__seq2, "Pageable", __arg2);
            __builder.AddComponentParameter(__seq3, "Page", __arg3);
            __builder.AddComponentParameter(__seq4, "Height", __arg4);
            __builder.AddComponentParameter(__seq5, "Class", __arg5);
            __builder.AddComponentParameter(__seq6, "Template", __arg6);
            __builder.CloseComponent();
        }
    }
}

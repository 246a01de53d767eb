// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Internal;

/// <summary>
/// Renders its content after the siblings placed before it. A container renders its declarative
/// children (columns, tabs, steps...) first and this part last, so the part sees every child
/// registered with its current parameters. Event handlers in the content must name the container
/// as receiver so that the container renders again.
/// </summary>
internal sealed class LateRender : ComponentBase
{
    [Parameter]
    public RenderFragment Content { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, Content);
}

/*
 * Layout that places the routed page Body inside a TelerikRootComponent, so every Telerik control
 * on that page renders beneath that root.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;

namespace A1TeilnehmerLibrary.Shared;
public class TelerikLayout : LayoutComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<Telerik.Blazor.Components.TelerikRootComponent>(0);
		__builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) => {
			__builder2.AddContent(2, Body);
		}));
		__builder.CloseComponent();
	}
}

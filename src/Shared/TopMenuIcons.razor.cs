/*
 * Builds a top-bar row of right-aligned icon buttons: notifications and upcoming appointments,
 * each with a count badge, plus a settings button. Counts and click handlers come from the parent.
 * A count button appears only when its count has a value above zero, and the settings button only
 * outside the web environment. The icon classes and documentService are inherited from
 * TeilnehmerComponentBaseClass.
 */
using A1TeilnehmerLibrary.Classes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

public class TopMenuIcons : TeilnehmerComponentBaseClass
{
	/// <summary>
	/// Null, zero and negative values all hide the notifications button; 3 shows it with a badge
	/// reading 3.
	/// </summary>
	[Parameter]
	public int? NotifikationsCount { get; set; }
	[Parameter]
	public int? TermineCount { get; set; }
	[Parameter]
	public EventCallback ShowTermine { get; set; }
	/// <summary>
	/// Parent handlers take no arguments; the button's mouse event args are dropped when these are
	/// wrapped for OnClick.
	/// </summary>
	[Parameter]
	public EventCallback ShowNotifications { get; set; }

	/// <summary>
	/// Invoked by the settings button, which exists only outside the web environment.
	/// </summary>
	[Parameter]
	public EventCallback NavigateToSettingsComponent { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<Telerik.Blazor.Components.TelerikStackLayout>(0);
		__builder.AddComponentParameter(1, "HorizontalAlign", Telerik.Blazor.StackLayoutHorizontalAlign.End);
		__builder.AddComponentParameter(2, "Orientation", Telerik.Blazor.StackLayoutOrientation.Horizontal);
		__builder.AddComponentParameter(3, "VerticalAlign", Telerik.Blazor.StackLayoutVerticalAlign.Bottom);
		__builder.AddComponentParameter(4, "Spacing", "6px");
		__builder.AddAttribute(5, "ChildContent", (RenderFragment)((__builder2) => {
			// Both conditions must hold before the button is built, so HasValue is checked first
			// and Value is read only when it exists.
			if (NotifikationsCount.HasValue)
			{
				if (NotifikationsCount.Value > 0)
				{
					__builder2.OpenElement(6, "div");
					// The title attribute on the wrapper div gives the icon-only button a hover
					// text.
					__builder2.AddAttribute(7, "title", "Deine Benachrichtigungen");
					__builder2.OpenComponent<Telerik.Blazor.Components.TelerikButton>(8);
					__builder2.AddComponentParameter(9, "Class", "buttonIcon k-icon-button ms-2");
					__builder2.AddComponentParameter(10, "Icon", (object)fontawesome.Notifications);
					// Wraps the parent's EventCallback so the button's click triggers it on the
					// parent's receiver.
					__builder2.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ShowNotifications));
					__builder2.AddComponentParameter(12, "ThemeColor", "primary");
					__builder2.AddAttribute(13, "ChildContent", (RenderFragment)((__builder3) => {
						__builder3.OpenComponent<Telerik.Blazor.Components.TelerikBadge>(14);
						__builder3.AddComponentParameter(15, "ThemeColor", "error");
						// Pins the badge to the bottom-right edge of the icon button.
						__builder3.AddComponentParameter(16, "Position", Telerik.Blazor.BadgePosition.Edge);
						__builder3.AddComponentParameter(17, "HorizontalAlign", Telerik.Blazor.BadgeHorizontalAlign.End);
						__builder3.AddComponentParameter(18, "VerticalAlign", Telerik.Blazor.BadgeVerticalAlign.Bottom);
						__builder3.AddComponentParameter(19, "Size", "sm");
						__builder3.AddAttribute(20, "ChildContent", (RenderFragment)((__builder4) => {
							// Renders the nullable count as text; here it is known to be above
							// zero.
							__builder4.AddContent(21, NotifikationsCount);
						}));
						__builder3.CloseComponent();
					}));
					__builder2.CloseComponent();
					__builder2.CloseElement();
				}
			}
			if (TermineCount.HasValue)
			{
				if (TermineCount.Value > 0)
				{
					__builder2.OpenElement(22, "div");
					// Hover text for the appointments button, mirroring the notifications block.
					__builder2.AddAttribute(23, "title", "Deine nächsten Termine");
					__builder2.OpenComponent<Telerik.Blazor.Components.TelerikButton>(24);
					__builder2.AddComponentParameter(25, "Class", "buttonIcon k-icon-button ms-2");
					__builder2.AddComponentParameter(26, "Icon", (object)fontawesome.NextTermine);
					__builder2.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ShowTermine));
					__builder2.AddComponentParameter(28, "ThemeColor", "primary");
					__builder2.AddAttribute(29, "ChildContent", (RenderFragment)((__builder3) => {
						__builder3.OpenComponent<Telerik.Blazor.Components.TelerikBadge>(30);
						// The info colour sets this badge apart from the red error badge used for
						// notifications.
						__builder3.AddComponentParameter(31, "ThemeColor", "info");
						__builder3.AddComponentParameter(32, "Position", Telerik.Blazor.BadgePosition.Edge);
						__builder3.AddComponentParameter(33, "HorizontalAlign", Telerik.Blazor.BadgeHorizontalAlign.End);
						__builder3.AddComponentParameter(34, "VerticalAlign", Telerik.Blazor.BadgeVerticalAlign.Bottom);
						__builder3.AddComponentParameter(35, "Size", "sm");
						__builder3.AddAttribute(36, "ChildContent", (RenderFragment)((__builder4) => {
							__builder4.AddContent(37, TermineCount);
						}));
						__builder3.CloseComponent();
					}));
					__builder2.CloseComponent();
					__builder2.CloseElement();
				}
			}
			// The settings button has no count and depends only on the environment check.
			if (!documentService.IsWebEnvironment())
			{
				__builder2.OpenElement(38, "div");
				__builder2.OpenComponent<Telerik.Blazor.Components.TelerikButton>(39);
				__builder2.AddComponentParameter(40, "Class", "buttonIcon ms-2");
				// The title is passed as a component parameter here, unlike the wrapper-div titles
				// of the count buttons.
				__builder2.AddComponentParameter(41, "Title", "Einstellungen");
				__builder2.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, NavigateToSettingsComponent));
				__builder2.AddComponentParameter(43, "ThemeColor", "primary");
				__builder2.AddComponentParameter(44, "Icon", (object)fontawesome.Einstellungen);
				__builder2.CloseComponent();
				__builder2.CloseElement();
			}
		}));
		__builder.CloseComponent();
		// Markup after the stack comes outside it, so the style block below is not a stack item.
		__builder.AddMarkupContent(45, "\r\n\r\n");
		// Fixes .buttonIcon to 36px wide, giving all three buttons the same width; the block is
		// emitted on every render of this component.
		__builder.AddMarkupContent(46, "<style>\r\n    .buttonIcon {\r\n        width: 36px;\r\n    }\r\n</style>");
	}
}

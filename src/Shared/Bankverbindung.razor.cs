/*
 * Renders a bank-details box showing the payee, IBAN and BIC from the ZahlungsInformationen
 * parameter. The three values are stacked vertically, each in its own row, inside a Telerik stack
 * layout. If the parameter is null, nothing is rendered at all.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Zahlungen;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

public class Bankverbindung : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The null check keeps the property reads below from throwing when no payment data is
        // supplied.
        if (ZahlungsInformationen != null)
        {
            // Blazor's diffing matches render frames across renders by these sequence numbers, so
            // each call site must keep its own fixed, unique number.
            __builder.OpenComponent<TelerikStackLayout>(0);
            __builder.AddComponentParameter(1, "Class", "rounded-2 p-2 k-bg-info small");
            __builder.AddComponentParameter(2, "HorizontalAlign", StackLayoutHorizontalAlign.Stretch);
            __builder.AddComponentParameter(3, "Orientation", StackLayoutOrientation.Vertical);
            __builder.AddComponentParameter(4, "Spacing", "5px");
            __builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(6, "div");
                content.AddMarkupContent(7, "Empfänger: ");
                content.OpenElement(8, "span");
                content.AddAttribute(9, "class", "fw-bolder");
                // AddContent HTML-encodes the value, so the view-model strings display as text
                // rather than markup.
                content.AddContent(10, ZahlungsInformationen.Empfaenger);
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(11, "\r\n            ");

                content.OpenElement(12, "div");
                content.AddContent(13, "IBAN: ");
                content.OpenElement(14, "span");
                content.AddAttribute(15, "class", "fw-bolder");
                content.AddContent(16, ZahlungsInformationen.IBAN);
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(17, "\r\n            ");

                content.OpenElement(18, "div");
                content.AddContent(19, "BIC: ");
                content.OpenElement(20, "span");
                content.AddAttribute(21, "class", "fw-bolder");
                content.AddContent(22, ZahlungsInformationen.BIC);
                content.CloseElement();
                content.CloseElement();
            }));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// EditorRequired only raises a design-time warning when the parameter is omitted and does not
    /// stop null at runtime.
    /// </summary>
    [Parameter][EditorRequired]
    public ZahlungsInformationenViewModel ZahlungsInformationen { get; set; }
}

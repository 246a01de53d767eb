// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

public class TelerikCard : ComponentBase
{
    [Parameter] public string Class { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public CardOrientation Orientation { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var horizontal = Orientation == CardOrientation.Horizontal;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-card", horizontal ? "k-card-horizontal" : "k-card-vertical", "card", Class));
        builder.AddAttribute(2, "style", Css.Style(("display", "flex"), ("flex-direction", horizontal ? "row" : "column"), ("position", "relative"), ("width", Width)));
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}

/// <summary>The parts of a <see cref="TelerikCard"/>: a div with the part's class around its content.</summary>
public abstract class CardPart : ComponentBase
{
    private protected abstract string Classes { get; }
    private protected virtual string Element => "div";
    private protected virtual RenderFragment Content => null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, Element);
        builder.AddAttribute(1, "class", Classes);
        builder.AddContent(2, Content);
        builder.CloseElement();
    }
}

public class CardHeader : CardPart
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    private protected override string Classes => "k-card-header card-header";
    private protected override RenderFragment Content => ChildContent;
}

public class CardBody : CardPart
{
    [Parameter] public string Class { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    private protected override string Classes => Css.Classes("k-card-body card-body", Class);
    private protected override RenderFragment Content => ChildContent;
}

public class CardTitle : CardPart
{
    [Parameter] public string Class { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    private protected override string Classes => Css.Classes("k-card-title card-title", Class);
    private protected override RenderFragment Content => ChildContent;
}

public class CardSubTitle : CardPart
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    private protected override string Classes => "k-card-subtitle card-subtitle text-muted";
    private protected override RenderFragment Content => ChildContent;
}

public class CardFooter : CardPart
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    private protected override string Classes => "k-card-footer card-footer";
    private protected override RenderFragment Content => ChildContent;
}

public class CardActions : CardPart
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    private protected override string Classes => "k-card-actions";
    private protected override RenderFragment Content => ChildContent;
}

public class CardSeparator : CardPart
{
    [Parameter] public string Class { get; set; }
    private protected override string Element => "hr";
    private protected override string Classes => Css.Classes("k-card-separator", Class);
}

public class CardImage : ComponentBase
{
    [Parameter] public string Src { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string Height { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "img");
        builder.AddAttribute(1, "class", Css.Classes("k-card-image card-img", Class));
        builder.AddAttribute(2, "src", Src);
        builder.AddAttribute(3, "alt", "");
        builder.AddAttribute(4, "style", Css.Style(("width", Width), ("height", Height), ("object-fit", "cover")));
        builder.CloseElement();
    }
}

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Icon rail component used in dual sidebar - always visible narrow strip.
/// </summary>
public class KomIconRail : ComponentBase
{
    /// <summary>
    /// Rail header content (logo).
    /// </summary>
    [Parameter]
    public RenderFragment? Header { get; set; }

    /// <summary>
    /// Rail navigation content (icons only).
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Rail footer content (settings, profile).
    /// </summary>
    [Parameter]
    public RenderFragment? Footer { get; set; }

    /// <summary>
    /// Dark variant for primary color background.
    /// </summary>
    [Parameter]
    public bool Dark { get; set; } = true;

    /// <summary>
    /// Additional CSS class.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Dark defaults to true, so callers must pass false explicitly to get the light rail.
        builder.AddAttribute(1, "class", "kom-icon-rail " + (Dark ? "kom-icon-rail--dark" : "") + " " + Class);

        if (Header is not null)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "kom-icon-rail__header");
            builder.AddContent(4, Header);
            builder.CloseElement();
        }

        // The nav is always emitted, so an empty rail still keeps its header and footer slots in
        // place.
        builder.OpenElement(5, "nav");
        builder.AddAttribute(6, "class", "kom-icon-rail__nav");
        builder.AddContent(7, ChildContent);
        builder.CloseElement();

        if (Footer is not null)
        {
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "kom-icon-rail__footer");
            builder.AddContent(10, Footer);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}

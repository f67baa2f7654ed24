/*
 * Lays out a panel as an optional header, a nav holding ChildContent, and an optional footer. Each
 * sits in its own element with a kom-expand-panel class, inside one wrapper that takes any extra
 * Class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Expandable panel component used within dual sidebar.
/// </summary>
public class KomExpandPanel : ComponentBase
{
    /// <summary>
    /// Panel header content.
    /// </summary>
    [Parameter]
    public RenderFragment? Header { get; set; }

    /// <summary>
    /// Panel navigation content.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Panel footer content (optional).
    /// </summary>
    [Parameter]
    public RenderFragment? Footer { get; set; }

    /// <summary>
    /// Additional CSS class.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kom-expand-panel " + Class);

        // The header and footer elements are left out entirely when their fragments are null, so
        // no empty wrapper appears for them.
        if (Header is not null)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "kom-expand-panel__header");
            builder.AddContent(4, Header);
            builder.CloseElement();
        }

        // The nav element is written even when ChildContent is null, which gives an empty nav in
        // that case.
        builder.OpenElement(5, "nav");
        builder.AddAttribute(6, "class", "kom-expand-panel__nav");
        builder.AddContent(7, ChildContent);
        builder.CloseElement();

        if (Footer is not null)
        {
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "kom-expand-panel__footer");
            builder.AddContent(10, Footer);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}

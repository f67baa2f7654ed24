/*
 * Renders a div with the Logo fragment and, only when ShowPageActionsButton is true, a small
 * "more" icon button that raises OnPageActionsClick. The header holds no state: the parent owns
 * both the flag and what the click opens.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ValdeRa.SufiBlazor.Components;
using ValdeRa.SufiBlazor.Components.Common;

namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Header of the mobile mode: the logo and, when asked for, a button that opens the page actions.
/// </summary>
public class MobileHeader : ComponentBase
{
    [Parameter]
    public RenderFragment? Logo { get; set; }

    [Parameter]
    public bool ShowPageActionsButton { get; set; }

    [Parameter]
    public string? PageActionsLabel { get; set; }

    [Parameter]
    public EventCallback OnPageActionsClick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kom-mobile-header");
        builder.AddContent(2, Logo);

        // The button's sequence numbers are used only inside this branch, so the renderer's diff
        // matches frames by number when the flag flips.
        if (ShowPageActionsButton)
        {
            builder.OpenElement(3, "button");
            builder.AddAttribute(4, "type", "button");
            builder.AddAttribute(5, "class", "kom-mobile-header__actions-button");
            // PageActionsLabel is both the accessible name and the hover tooltip; when it is null,
            // both attributes are left out.
            builder.AddAttribute(6, "aria-label", PageActionsLabel);
            builder.AddAttribute(7, "title", PageActionsLabel);
            builder.AddAttribute(8, "onclick", OnPageActionsClick);
            builder.OpenComponent<SbIcon>(9);
            builder.AddComponentParameter(10, "Name", "more");
            builder.AddComponentParameter(11, "Size", SbSize.Small);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}

/*
 * Renders a nav bar with LeftShortcuts, then a large menu icon button, then RightShortcuts, in
 * that order. The button keeps no open state of its own: a click only raises OnOpenMenu, so the
 * parent decides what opens.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ValdeRa.SufiBlazor.Components;
using ValdeRa.SufiBlazor.Components.Common;

namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Bottom bar of the mobile mode: left shortcuts, the button that opens the menu, right shortcuts.
/// </summary>
public class MobileBottomMenu : ComponentBase
{
    [Parameter]
    public EventCallback OnOpenMenu { get; set; }

    [Parameter]
    public string? OpenMenuAriaLabel { get; set; }

    [Parameter]
    public RenderFragment? LeftShortcuts { get; set; }

    [Parameter]
    public RenderFragment? RightShortcuts { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "nav");
        builder.AddAttribute(1, "class", "kom-mobile-bottom-menu");
        // A null fragment adds nothing, so either side may be left empty.
        builder.AddContent(2, LeftShortcuts);

        builder.OpenElement(3, "button");
        builder.AddAttribute(4, "type", "button");
        builder.AddAttribute(5, "class", "kom-mobile-bottom-menu__menu-button");
        // A null OpenMenuAriaLabel leaves the attribute out, giving an icon-only button with no
        // accessible name.
        builder.AddAttribute(6, "aria-label", OpenMenuAriaLabel);
        builder.AddAttribute(7, "onclick", OnOpenMenu);
        builder.OpenComponent<SbIcon>(8);
        builder.AddComponentParameter(9, "Name", "menu");
        builder.AddComponentParameter(10, "Size", SbSize.Large);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddContent(11, RightShortcuts);
        builder.CloseElement();
    }
}

/*
 * Renders one navigation entry of an icon rail as a button. The button shows the menu item's icon,
 * or a generic "circle" icon when none is set, and a tooltip span with the item's display name.
 * The parent supplies the item, whether it is selected, and the callback to run. The component
 * keeps no state of its own and only decides whether a click reaches that callback.
 */
using Microsoft.AspNetCore.Components;
using ValdeRa.SufiAbp.UI.Navigation;
using ValdeRa.SufiBlazor.Components.Common;

namespace ValdeRa.KomTheme.Blazor.Components.Navigation;

public class IconRailNavItem : ComponentBase
{
    [Parameter] public ApplicationMenuItem MenuItem { get; set; } = default!;
    [Parameter] public bool IsSelected { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "button");
        __builder.AddAttribute(1, "type", "button");
        // Adds the active modifier only when IsSelected is true; otherwise the class string just
        // ends in a space.
        __builder.AddAttribute(2, "class", $"kom-icon-rail-item {(IsSelected ? "kom-icon-rail-item--active" : "")}");
        __builder.AddAttribute(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, HandleClick));
        __builder.AddAttribute(4, "title", MenuItem.DisplayName);

        // A null or empty Icon falls back to the "circle" icon, so every entry keeps a visible
        // glyph.
        if (!string.IsNullOrEmpty(MenuItem.Icon))
        {
            __builder.OpenComponent<SbIcon>(5);
            __builder.AddComponentParameter(6, nameof(SbIcon.Name), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(MenuItem.Icon));
            __builder.AddComponentParameter(7, nameof(SbIcon.Size), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ValdeRa.SufiBlazor.Components.SbSize.Small));
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenComponent<SbIcon>(8);
            __builder.AddComponentParameter(9, nameof(SbIcon.Name), "circle");
            __builder.AddComponentParameter(10, nameof(SbIcon.Size), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ValdeRa.SufiBlazor.Components.SbSize.Small));
            __builder.CloseComponent();
        }

        __builder.OpenElement(11, "span");
        __builder.AddAttribute(12, "class", "kom-icon-rail-item__tooltip");
        __builder.AddContent(13, MenuItem.DisplayName);
        __builder.CloseElement();

        __builder.CloseElement();
    }

    /// <summary>
    /// Forwards the click to OnClick only when the item has child items or a non-empty Url; an item
    /// with neither ignores the click.
    /// </summary>
    private async Task HandleClick()
    {
        if (MenuItem.Items.Any())
        {
            await OnClick.InvokeAsync();
        }
        else if (!string.IsNullOrEmpty(MenuItem.Url))
        {
            await OnClick.InvokeAsync();
        }
    }
}

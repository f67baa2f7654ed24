using System.Globalization;
using Microsoft.AspNetCore.Components;
using ValdeRa.SufiBlazor.Theming;
using ValdeRa.SufiAbp.UI.Blazor.Components;
using ValdeRa.SufiAbp.UI.Blazor.LayoutHooks;

namespace ValdeRa.KomTheme.Blazor.Layouts;

/// <summary>
/// Bare layout: wraps the page in the theme provider with no menu or chrome, only page alerts, the
/// body and the overlay host.
/// </summary>
public class EmptyLayout : LayoutComponentBase
{
    private SbTheme _currentTheme = SbTheme.Light;
    /// <summary>
    /// Left at its default until OnInitialized reads the UI culture, which runs before the first
    /// render.
    /// </summary>
    private SbDirection _direction;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<SufiBlazor.Theming.SbThemeProvider>(0);
        __builder.AddComponentParameter(1, "Theme", _currentTheme);
        __builder.AddComponentParameter(2, "Direction", _direction);
        __builder.AddAttribute(3, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(0, "div");
            __builder2.AddAttribute(1, "style", "min-height: 100vh; background-color: var(--sb-color-background);");
            // Alerts are rendered inside the provider so they inherit
            // KomTheme's design tokens (brand colors, etc.) and RTL direction.
            __builder2.OpenComponent<SufiAbpPageAlert>(3);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(4, "\n        ");
            __builder2.AddContent(5, Body);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(6, "\n    ");
            // Overlay host also lives inside the provider so its popovers
            // inherit RTL, brand tokens, and theme colors.
            __builder2.OpenComponent<SufiAbpOverlayHost>(7);
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Direction is read once per layout instance, so a culture change shows only when the layout
    /// is created again.
    /// </summary>
    protected override void OnInitialized()
    {
        var cultureInfo = CultureInfo.CurrentUICulture;
        // A right-to-left culture such as Arabic gives Rtl; every other culture gives Ltr.
        _direction = cultureInfo.TextInfo.IsRightToLeft ? SbDirection.Rtl : SbDirection.Ltr;
    }
}

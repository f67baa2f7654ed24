/*
 * Renders a link to the site root. It holds the branding logo image when LogoUrl is non-empty and
 * the AppName span when ShowAppName is set. With no logo and ShowAppName false, the link renders
 * empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ValdeRa.SufiAbp.UI.Branding;

namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Home link of the mobile header: the logo when there is one, and the app name when ShowAppName
/// is set.
/// </summary>
public class MobileTopBarLogo : ComponentBase
{
    /// <summary>
    /// The parent passes this in rather than it being injected; it must be set, since rendering
    /// always reads it.
    /// </summary>
    [Parameter]
    public IBrandingProvider BrandingProvider { get; set; } = default!;

    [Parameter]
    public bool ShowAppName { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "href", "/");
        builder.AddAttribute(2, "class", "kom-topbar-brand");

        if (!string.IsNullOrEmpty(BrandingProvider.LogoUrl))
        {
            builder.OpenElement(3, "img");
            builder.AddAttribute(4, "src", BrandingProvider.LogoUrl);
            // The app name doubles as the image's alt text.
            builder.AddAttribute(5, "alt", BrandingProvider.AppName);
            builder.AddAttribute(6, "class", "kom-topbar-brand__logo");
            builder.CloseElement();
        }

        if (ShowAppName)
        {
            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "kom-topbar-brand__name");
            builder.AddContent(9, BrandingProvider.AppName);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}

/*
 * Renders the app name as an h1, followed by the page Body, in one div; the Layout attribute then
 * places this output inside EmptyLayout's Body.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ValdeRa.SufiAbp.UI.Branding;

namespace ValdeRa.KomTheme.Blazor.Layouts;

/// <summary>
/// Layout of the sign-in pages: the app name above the body, inside EmptyLayout.
/// </summary>
[Layout(typeof(EmptyLayout))]
public class AccountLayout : LayoutComponentBase
{
    /// <summary>
    /// In the example host this resolves to ExampleBrandingProvider, so the heading reads "KomTheme
    /// Example".
    /// </summary>
    [Inject] private IBrandingProvider BrandingProvider { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kom-account-layout");
        builder.OpenElement(2, "h1");
        builder.AddAttribute(3, "class", "kom-account-layout__app-name");
        builder.AddContent(4, BrandingProvider.AppName);
        builder.CloseElement();
        builder.AddContent(5, Body);
        builder.CloseElement();
    }
}

// Stand-in for the component library's theming (ValdeRa.SufiBlazor.Theming): plain HTML.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ValdeRa.SufiBlazor.Theming;

public enum SbTheme { Light }

public enum SbDirection { Ltr, Rtl }

public class SbThemeProvider : ComponentBase
{
    [Parameter] public SbTheme Theme { get; set; }
    [Parameter] public SbDirection Direction { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sb-theme sb-theme--" + Theme.ToString().ToLowerInvariant());
        builder.AddAttribute(2, "dir", Direction.ToString().ToLowerInvariant());
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}

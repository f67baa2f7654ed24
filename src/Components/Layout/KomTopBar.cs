using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;
using ValdeRa.SufiBlazor.Components;
using ValdeRa.SufiBlazor.Components.Common;

namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Top bar: an optional menu button, the logo, start, center and end slots, and the page's
/// toolbar content when RenderPageToolbar is set.
/// </summary>
public class KomTopBar : ComponentBase
{
    [Inject] private PageLayout PageLayout { get; set; } = default!;

    /// <summary>
    /// Whether the menu button is shown before the logo.
    /// </summary>
    [Parameter]
    public bool ShowMenuButton { get; set; }

    /// <summary>
    /// Raised when the menu button is clicked.
    /// </summary>
    [Parameter]
    public EventCallback OnMenuClick { get; set; }

    /// <summary>
    /// The layout's content version; a new value renders the bar again with the page's changes.
    /// </summary>
    [Parameter]
    public int ContentVersion { get; set; }

    /// <summary>
    /// Whether the page's PageLayout.ToolbarContent is shown before the end content.
    /// </summary>
    [Parameter]
    public bool RenderPageToolbar { get; set; }

    [Parameter]
    public RenderFragment? Logo { get; set; }

    [Parameter]
    public RenderFragment? StartContent { get; set; }

    [Parameter]
    public RenderFragment? CenterContent { get; set; }

    [Parameter]
    public RenderFragment? EndContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kom-topbar");

        if (ShowMenuButton)
        {
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "type", "button");
            builder.AddAttribute(4, "class", "kom-topbar__menu-button");
            builder.AddAttribute(5, "aria-label", "Menu");
            builder.AddAttribute(6, "onclick", OnMenuClick);
            builder.OpenComponent<SbIcon>(7);
            builder.AddComponentParameter(8, "Name", "menu");
            builder.AddComponentParameter(9, "Size", SbSize.Small);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.AddContent(10, Logo);

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "kom-topbar__start");
        builder.AddContent(13, StartContent);
        builder.CloseElement();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "kom-topbar__center");
        builder.AddContent(16, CenterContent);
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "kom-topbar__end");
        if (RenderPageToolbar && PageLayout.ToolbarContent is not null)
        {
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "kom-topbar-page-actions");
            builder.AddContent(21, PageLayout.ToolbarContent);
            builder.CloseElement();
        }
        builder.AddContent(22, EndContent);
        builder.CloseElement();

        builder.CloseElement();
    }
}

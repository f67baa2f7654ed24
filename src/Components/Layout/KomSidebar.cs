/*
 * Renders a sidebar with an optional header, a nav for ChildContent, an optional footer and, when
 * Collapsible, a toggle button whose arrow and aria-label follow the collapsed state. Under a
 * KomAppShell that cascades itself, the shell owns the state: it is read from the shell on each
 * parameter pass, and clicks are routed to the shell. Without a shell, the component keeps its own
 * state, seeded from Collapsed and reported through CollapsedChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Sidebar component with collapse animation.
/// </summary>
public class KomSidebar : ComponentBase
{
    /// <summary>
    /// Sidebar header content.
    /// </summary>
    [Parameter]
    public RenderFragment? Header { get; set; }

    /// <summary>
    /// Sidebar navigation content.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Sidebar footer content.
    /// </summary>
    [Parameter]
    public RenderFragment? Footer { get; set; }

    /// <summary>
    /// Whether the sidebar is collapsible via toggle button.
    /// </summary>
    [Parameter]
    public bool Collapsible { get; set; } = true;

    /// <summary>
    /// Whether the sidebar is collapsed.
    /// </summary>
    [Parameter]
    public bool Collapsed { get; set; }

    /// <summary>
    /// Event fired when collapsed state changes.
    /// </summary>
    [Parameter]
    public EventCallback<bool> CollapsedChanged { get; set; }

    /// <summary>
    /// Reference to parent AppShell for cascading collapse state.
    /// </summary>
    [CascadingParameter]
    public KomAppShell? AppShell { get; set; }

    /// <summary>
    /// Additional CSS class.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Rendered state, copied from the shell when one is cascaded and otherwise from Collapsed.
    /// </summary>
    private bool _isCollapsed;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kom-sidebar " + (_isCollapsed ? "kom-sidebar--collapsed" : "") + " " + Class);

        if (Header is not null)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "kom-sidebar__header");
            builder.AddContent(4, Header);
            builder.CloseElement();
        }

        builder.OpenElement(5, "nav");
        builder.AddAttribute(6, "class", "kom-sidebar__nav");
        builder.AddContent(7, ChildContent);
        builder.CloseElement();

        if (Footer is not null)
        {
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "kom-sidebar__footer");
            builder.AddContent(10, Footer);
            builder.CloseElement();
        }

        if (Collapsible)
        {
            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "type", "button");
            builder.AddAttribute(13, "class", "kom-sidebar__toggle");
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleCollapse));
            // The label names the action the click will take, so a collapsed sidebar offers
            // Expand.
            builder.AddAttribute(15, "aria-label", _isCollapsed ? "Expand" : "Collapse");
            builder.AddContent(16, _isCollapsed ? "→" : "←");
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        // When a shell is present its state wins and the Collapsed parameter is ignored.
        _isCollapsed = AppShell?.IsSidebarCollapsed ?? Collapsed;
    }

    private async Task ToggleCollapse()
    {
        // In the shell path CollapsedChanged is not raised; the shell reports the change through
        // its own SidebarCollapsedChanged. The local field is read back only after the shell has
        // flipped it.
        if (AppShell is not null)
        {
            await AppShell.ToggleSidebarAsync();
            _isCollapsed = AppShell.IsSidebarCollapsed;
        }
        else
        {
            // This is an event handler created by EventCallback.Factory, so a re-render follows
            // it, and the new arrow and class appear without StateHasChanged.
            _isCollapsed = !_isCollapsed;
            await CollapsedChanged.InvokeAsync(_isCollapsed);
        }
    }
}

/*
 * Renders a two-part sidebar: an icon rail that is always present, and a panel whose visible class
 * is on while the pointer is over the component or while it is pinned. Mouse enter and leave
 * toggle an expanded flag. TogglePinAsync flips a pinned flag that OnParametersSet reseeds from
 * Pinned. Expand and Collapse let other code drive the expanded flag directly. The component
 * cascades itself to both parts, so their content can reach these methods.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Dual sidebar with icon rail that expands on hover.
/// </summary>
public class KomDualSidebar : ComponentBase
{
    /// <summary>
    /// Icon rail content (always visible).
    /// </summary>
    [Parameter]
    public RenderFragment? IconRail { get; set; }

    /// <summary>
    /// Expandable panel content (shows on hover/pin).
    /// </summary>
    [Parameter]
    public RenderFragment? ExpandPanel { get; set; }

    /// <summary>
    /// Whether expand on hover is enabled.
    /// </summary>
    [Parameter]
    public bool ExpandOnHover { get; set; } = true;

    /// <summary>
    /// Whether the panel is pinned open.
    /// </summary>
    [Parameter]
    public bool Pinned { get; set; }

    /// <summary>
    /// Event fired when pinned state changes.
    /// </summary>
    [Parameter]
    public EventCallback<bool> PinnedChanged { get; set; }

    /// <summary>
    /// Whether the sidebar is open (visible).
    /// </summary>
    [Parameter]
    public bool Open { get; set; }

    /// <summary>
    /// Additional CSS class.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Holds hover or programmatic expansion. Pinning forces it true and unpinning forces it false.
    /// </summary>
    private bool _isExpanded;
    private bool _isPinned;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kom-dual-sidebar " + (_isExpanded ? "kom-dual-sidebar--expanded" : "") + " " + (_isPinned ? "kom-dual-sidebar--pinned" : "") + " " + (Open ? "kom-dual-sidebar--open" : "") + " " + Class);
        // Handlers created through EventCallback.Factory trigger a re-render after they run, so
        // OnMouseEnter and OnMouseLeave need no StateHasChanged call.
        builder.AddAttribute(2, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this, OnMouseEnter));
        builder.AddAttribute(3, "onmouseleave", EventCallback.Factory.Create<MouseEventArgs>(this, OnMouseLeave));

        builder.OpenComponent<CascadingValue<KomDualSidebar>>(4);
        builder.AddComponentParameter(5, "Value", this);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(inner =>
        {
            if (IconRail is not null)
            {
                inner.OpenElement(7, "div");
                inner.AddAttribute(8, "class", "kom-dual-sidebar__rail");
                inner.AddContent(9, IconRail);
                inner.CloseElement();
            }

            if (ExpandPanel is not null)
            {
                inner.OpenElement(10, "div");
                // The panel shows when either flag is set, which matches IsExpanded.
                inner.AddAttribute(11, "class", "kom-dual-sidebar__panel " + (_isExpanded || _isPinned ? "kom-dual-sidebar__panel--visible" : ""));
                inner.AddContent(12, ExpandPanel);
                inner.CloseElement();
            }
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        _isPinned = Pinned;
    }

    private void OnMouseEnter()
    {
        // ExpandOnHover gates only entering; leaving still clears the flag whenever the panel is
        // unpinned.
        if (ExpandOnHover && !_isPinned)
        {
            _isExpanded = true;
        }
    }

    private void OnMouseLeave()
    {
        if (!_isPinned)
        {
            _isExpanded = false;
        }
    }

    public async Task TogglePinAsync()
    {
        _isPinned = !_isPinned;
        // Pinning opens the panel and unpinning closes it at once, even if the pointer is still
        // over the component.
        _isExpanded = _isPinned;
        StateHasChanged();
        await PinnedChanged.InvokeAsync(_isPinned);
    }

    /// <summary>
    /// Methods called from outside an event handler must call StateHasChanged themselves. Expand
    /// ignores both ExpandOnHover and the pin.
    /// </summary>
    public void Expand()
    {
        _isExpanded = true;
        StateHasChanged();
    }

    /// <summary>
    /// Collapse does nothing while pinned, so a pinned panel stays open until TogglePinAsync or a
    /// new Pinned value clears the pin.
    /// </summary>
    public void Collapse()
    {
        if (!_isPinned)
        {
            _isExpanded = false;
            StateHasChanged();
        }
    }

    public bool IsExpanded => _isExpanded || _isPinned;
    public bool IsPinned => _isPinned;
}

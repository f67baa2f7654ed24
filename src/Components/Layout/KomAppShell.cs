/*
 * Renders the page frame from div, header, aside and main elements in one of two arrangements,
 * chosen by Variant. The DualSidebar value puts the DualSidebar content beside a wrapper that
 * holds the header and the main area. Any other value puts the header on top and the Sidebar
 * content in an aside beside main. The shell passes itself as a cascading value to the sidebar
 * content, so a child component can read IsSidebarCollapsed and call ToggleSidebarAsync. Collapse
 * state lives in a private field that each parameter pass seeds from SidebarCollapsed;
 * ToggleSidebarAsync flips it and reports the new value through SidebarCollapsedChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Application shell component that provides the main layout structure.
/// </summary>
public class KomAppShell : ComponentBase
{
    /// <summary>
    /// Top bar content.
    /// </summary>
    [Parameter]
    public RenderFragment? TopBar { get; set; }

    /// <summary>
    /// Sidebar content.
    /// </summary>
    [Parameter]
    public RenderFragment? Sidebar { get; set; }

    /// <summary>
    /// Dual sidebar content (for advanced layout).
    /// </summary>
    [Parameter]
    public RenderFragment? DualSidebar { get; set; }

    /// <summary>
    /// Main content.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Shell variant (Standard, DualSidebar, etc.).
    /// </summary>
    [Parameter]
    public KomAppShellVariant Variant { get; set; }

    /// <summary>
    /// Whether the sidebar is collapsed.
    /// </summary>
    [Parameter]
    public bool SidebarCollapsed { get; set; }

    /// <summary>
    /// Event fired when sidebar collapsed state changes.
    /// </summary>
    [Parameter]
    public EventCallback<bool> SidebarCollapsedChanged { get; set; }

    /// <summary>
    /// Additional CSS class.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Working copy of the collapse state. ToggleSidebarAsync changes it without waiting for the
    /// parent, and OnParametersSet overwrites it from SidebarCollapsed.
    /// </summary>
    private bool _sidebarCollapsed;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null Class adds nothing to the concatenation, so the attribute always starts with
        // kom-app-shell, followed by the modifier classes from GetShellClasses.
        builder.AddAttribute(1, "class", "kom-app-shell " + GetShellClasses() + " " + Class);

        // Only the DualSidebar value takes this branch. Sidebar is not rendered here, and
        // DualSidebar content is not rendered in the other branch. The two branches use separate
        // sequence numbers, so Blazor's diff treats them as different structures.
        if (Variant == KomAppShellVariant.DualSidebar)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "kom-app-shell__body");

            if (DualSidebar is not null)
            {
                // Wrapping the content in CascadingValue lets components inside it receive this
                // shell instance as a cascading parameter.
                builder.OpenComponent<CascadingValue<KomAppShell>>(4);
                builder.AddComponentParameter(5, "Value", this);
                builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(inner => inner.AddContent(7, DualSidebar)));
                builder.CloseComponent();
            }

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "kom-app-shell__content-wrapper");

            if (TopBar is not null)
            {
                builder.OpenElement(10, "header");
                builder.AddAttribute(11, "class", "kom-app-shell__header");
                builder.AddContent(12, TopBar);
                builder.CloseElement();
            }

            builder.OpenElement(13, "main");
            builder.AddAttribute(14, "class", "kom-app-shell__main");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "kom-app-shell__content");
            builder.AddContent(17, ChildContent);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            if (TopBar is not null)
            {
                builder.OpenElement(18, "header");
                builder.AddAttribute(19, "class", "kom-app-shell__header");
                builder.AddContent(20, TopBar);
                builder.CloseElement();
            }

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "kom-app-shell__body");

            if (Sidebar is not null)
            {
                builder.OpenElement(23, "aside");
                // Collapsing only adds a modifier class; the sidebar content stays rendered.
                builder.AddAttribute(24, "class", "kom-app-shell__sidebar " + (_sidebarCollapsed ? "kom-app-shell__sidebar--collapsed" : ""));
                builder.OpenComponent<CascadingValue<KomAppShell>>(25);
                builder.AddComponentParameter(26, "Value", this);
                builder.AddComponentParameter(27, "ChildContent", (RenderFragment)(inner => inner.AddContent(28, Sidebar)));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(29, "main");
            builder.AddAttribute(30, "class", "kom-app-shell__main");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "kom-app-shell__content");
            builder.AddContent(33, ChildContent);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        // This runs on every parameter pass. A state set by ToggleSidebarAsync therefore survives
        // a parent re-render only if the parent feeds SidebarCollapsedChanged back into
        // SidebarCollapsed.
        _sidebarCollapsed = SidebarCollapsed;
    }

    /// <summary>
    /// Builds the modifier classes. For example, collapsed with the DualSidebar variant gives
    /// "kom-app-shell--sidebar-collapsed kom-app-shell--dual-sidebar", and neither condition gives
    /// an empty string.
    /// </summary>
    private string GetShellClasses()
    {
        var classes = new List<string>();

        if (_sidebarCollapsed)
            classes.Add("kom-app-shell--sidebar-collapsed");

        if (Variant == KomAppShellVariant.DualSidebar)
            classes.Add("kom-app-shell--dual-sidebar");

        return string.Join(" ", classes);
    }

    /// <summary>
    /// Flips the state and re-renders before notifying the parent, so the shell updates even when
    /// nothing handles SidebarCollapsedChanged. A cascading child can call this and then read
    /// IsSidebarCollapsed to get the new value.
    /// </summary>
    public async Task ToggleSidebarAsync()
    {
        _sidebarCollapsed = !_sidebarCollapsed;
        StateHasChanged();
        await SidebarCollapsedChanged.InvokeAsync(_sidebarCollapsed);
    }

    public bool IsSidebarCollapsed => _sidebarCollapsed;
}

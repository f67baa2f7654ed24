/*
 * bUnit tests that render the theme's layout building blocks with marker elements in their slots.
 * They assert, by CSS selector, where each slot lands and how collapse, hover, pin and click
 * change the markup. Callbacks are captured in lists or counters, so each test also checks how
 * often and with what value a component reported a change. Where a component raises a Changed
 * callback, the test re-renders with the bound parameter itself, as a parent using two-way binding
 * would.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using ValdeRa.KomTheme.Blazor.Components.Layout;
using ValdeRa.KomTheme.Blazor.Components.Navigation;
using ValdeRa.SufiAbp.UI.Navigation;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class BuildingBlockTests : BunitContext
{
    /// <summary>
    /// Wraps raw HTML in a RenderFragment so an empty marker like &lt;i id=top&gt; can fill a slot
    /// and be found by id.
    /// </summary>
    private static RenderFragment Markup(string html) => b => b.AddMarkupContent(0, html);

    [Fact]
    public void AppShell_places_the_header_by_variant()
    {
        var standard = Render<KomAppShell>(p => p
            .Add(s => s.TopBar, Markup("<i id=top></i>"))
            .Add(s => s.Sidebar, Markup("<i id=side></i>"))
            .AddChildContent("<i id=main></i>"));
        // In DualSidebar the DualSidebar slot sits directly in the body and the header moves into
        // the content wrapper, unlike the standard shell, where the header is a direct child.
        var dual = Render<KomAppShell>(p => p
            .Add(s => s.Variant, KomAppShellVariant.DualSidebar)
            .Add(s => s.TopBar, Markup("<i id=top></i>"))
            .Add(s => s.DualSidebar, Markup("<i id=dual></i>"))
            .AddChildContent("<i id=main></i>"));

        Assert.NotNull(standard.Find(".kom-app-shell > .kom-app-shell__header #top"));
        Assert.NotNull(standard.Find(".kom-app-shell__body > aside.kom-app-shell__sidebar #side"));
        Assert.NotNull(standard.Find(".kom-app-shell__main #main"));
        Assert.NotNull(dual.Find(".kom-app-shell--dual-sidebar > .kom-app-shell__body > #dual"));
        Assert.NotNull(dual.Find(".kom-app-shell__content-wrapper > .kom-app-shell__header #top"));
        Assert.NotNull(dual.Find(".kom-app-shell__content-wrapper #main"));
    }

    [Fact]
    public void Sidebar_collapses_alone_and_inside_a_shell()
    {
        var collapsed = new List<bool>();
        // Standalone, the sidebar keeps its own collapsed state: one toggle click adds the
        // modifier class and reports true once.
        var alone = Render<KomSidebar>(p => p.Add(s => s.CollapsedChanged, v => collapsed.Add(v)));
        alone.Find(".kom-sidebar__toggle").Click();
        Assert.NotNull(alone.Find(".kom-sidebar--collapsed"));
        Assert.Equal([true], collapsed);

        var shellCollapsed = new List<bool>();
        // The nested KomSidebar's toggle must reach the shell, which adds its own collapsed
        // modifiers and raises SidebarCollapsedChanged.
        var shell = Render<KomAppShell>(p => p
            .Add(s => s.SidebarCollapsedChanged, v => shellCollapsed.Add(v))
            .Add(s => s.Sidebar, b =>
            {
                b.OpenComponent<KomSidebar>(0);
                b.AddComponentParameter(1, "CollapsedChanged", EventCallback.Factory.Create<bool>(this, v => collapsed.Add(v)));
                b.CloseComponent();
            }));
        shell.Find(".kom-sidebar__toggle").Click();
        Assert.NotNull(shell.Find(".kom-app-shell--sidebar-collapsed .kom-app-shell__sidebar--collapsed .kom-sidebar--collapsed"));
        Assert.True(shell.Instance.IsSidebarCollapsed);
        Assert.Equal([true], shellCollapsed);
        // The parent binds SidebarCollapsed back, as SideMenuLayout does.
        shell.Render(p => p.Add(s => s.SidebarCollapsed, true));
        Assert.NotNull(shell.Find(".kom-app-shell--sidebar-collapsed .kom-app-shell__sidebar--collapsed .kom-sidebar--collapsed"));
        // The list still holds only the standalone click's true, so the shell's toggle must not
        // raise the CollapsedChanged given to the nested sidebar.
        Assert.Equal([true], collapsed);

        // With Collapsible false, no toggle button is rendered at all.
        Assert.Empty(Render<KomSidebar>(p => p.Add(s => s.Collapsible, false)).FindAll("button"));
    }

    [Fact]
    public void DualSidebar_expands_on_hover_and_stays_open_while_pinned()
    {
        var pinned = new List<bool>();
        var cut = Render<KomDualSidebar>(p => p
            .Add(s => s.IconRail, Markup("<i id=rail></i>"))
            .Add(s => s.ExpandPanel, Markup("<i id=panel></i>"))
            .Add(s => s.PinnedChanged, v => pinned.Add(v)));
        const string Visible = ".kom-dual-sidebar__panel--visible #panel";

        // Hover alone shows the panel: mouseenter makes it visible and mouseleave hides it again.
        cut.Find(".kom-dual-sidebar").MouseEnter();
        Assert.NotNull(cut.Find(Visible));
        cut.Find(".kom-dual-sidebar").MouseLeave();
        Assert.Empty(cut.FindAll(Visible));

        // After each toggle the parent binds Pinned back.
        cut.InvokeAsync(() => cut.Instance.TogglePinAsync());
        Assert.NotNull(cut.Find(".kom-dual-sidebar--pinned " + Visible));
        cut.Render(p => p.Add(s => s.Pinned, true));
        Assert.Equal([true], pinned);
        cut.Find(".kom-dual-sidebar").MouseLeave();
        cut.InvokeAsync(() => cut.Instance.Collapse());
        Assert.NotNull(cut.Find(".kom-dual-sidebar--pinned " + Visible));

        // After unpinning, Expand and Collapse show and hide the panel without any hover.
        cut.InvokeAsync(() => cut.Instance.TogglePinAsync());
        cut.Render(p => p.Add(s => s.Pinned, false));
        Assert.Empty(cut.FindAll(Visible));
        cut.InvokeAsync(() => cut.Instance.Expand());
        Assert.NotNull(cut.Find(Visible));
        cut.InvokeAsync(() => cut.Instance.Collapse());
        Assert.Empty(cut.FindAll(Visible));
    }

    [Fact]
    public void DualSidebar_does_not_expand_on_hover_when_switched_off()
    {
        var cut = Render<KomDualSidebar>(p => p
            .Add(s => s.ExpandOnHover, false)
            .Add(s => s.ExpandPanel, Markup("<i id=panel></i>")));

        // With ExpandOnHover false, the mouseenter must leave the panel hidden.
        cut.Find(".kom-dual-sidebar").MouseEnter();

        Assert.Empty(cut.FindAll(".kom-dual-sidebar__panel--visible"));
    }

    [Fact]
    public void IconRail_and_ExpandPanel_place_their_slots()
    {
        var rail = Render<KomIconRail>(p => p
            .Add(r => r.Header, Markup("<i id=h></i>"))
            .Add(r => r.Footer, Markup("<i id=f></i>"))
            .AddChildContent("<i id=n></i>"));
        var panel = Render<KomExpandPanel>(p => p
            .Add(r => r.Header, Markup("<i id=h></i>"))
            .AddChildContent("<i id=n></i>"));

        Assert.NotNull(rail.Find(".kom-icon-rail--dark > .kom-icon-rail__header #h"));
        Assert.NotNull(rail.Find(".kom-icon-rail__nav #n"));
        Assert.NotNull(rail.Find(".kom-icon-rail__footer #f"));
        // Dark defaults to on: the first rail gets the dark modifier, and turning Dark off removes
        // it.
        Assert.Empty(Render<KomIconRail>(p => p.Add(r => r.Dark, false)).FindAll(".kom-icon-rail--dark"));
        Assert.NotNull(panel.Find(".kom-expand-panel__header #h"));
        Assert.NotNull(panel.Find(".kom-expand-panel__nav #n"));
        // A panel given no Footer renders no footer element.
        Assert.Empty(panel.FindAll(".kom-expand-panel__footer"));
    }

    /// <summary>
    /// An item with a URL clicks once, one with only children clicks once, and one with neither
    /// never raises OnClick.
    /// </summary>
    [Theory]
    [InlineData("/users", false, 1)]
    [InlineData(null, true, 1)]
    [InlineData(null, false, 0)]
    public void IconRailNavItem_clicks_only_for_items_with_a_url_or_children(string? url, bool hasChildren, int clicks)
    {
        var item = new ApplicationMenuItem("Item", "Item", url);
        if (hasChildren)
        {
            item.Items.Add(new ApplicationMenuItem("Child", "Child", "/child"));
        }
        var clicked = 0;
        var cut = Render<IconRailNavItem>(p => p
            .Add(i => i.MenuItem, item)
            .Add(i => i.IsSelected, true)
            .Add(i => i.OnClick, () => clicked++));

        cut.Find("button.kom-icon-rail-item--active").Click();

        Assert.Equal(clicks, clicked);
        // The tooltip text is rendered in all three cases.
        Assert.Equal("Item", cut.Find(".kom-icon-rail-item__tooltip").TextContent);
    }
}

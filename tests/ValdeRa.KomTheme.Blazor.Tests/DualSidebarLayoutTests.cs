/*
 * Drives the dual-sidebar layout through bUnit. Each test navigates the shared NavigationManager
 * first, then renders the layout with a fixed body. It reads the selected section from the title
 * of the single active icon-rail item. Section names such as Identity and Identity server come
 * from the menu built in the base context. Local storage and viewport calls are answered by
 * per-test setups or by loose-mode defaults. The last test reads the NavigationManager's private
 * handler field to see the layout's subscription appear and then go away.
 */
using System.Reflection;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.KomTheme.Blazor.Layouts;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class DualSidebarLayoutTests : KomTestContext
{
    private const string PinnedKey = "sabp-kom-sidebar-pinned";

    /// <summary>
    /// Navigation must come before the render so the layout picks its first section from that URL;
    /// the body markup gives tests an element to look for inside the content area.
    /// </summary>
    private IRenderedComponent<DualSidebarLayout> RenderAt(string uri)
    {
        NavigateTo(uri);
        return Render<DualSidebarLayout>(p => p.Add(l => l.Body, "<p id=body>page</p>"));
    }

    /// <summary>
    /// Returns null when no rail item is active; SingleOrDefault throws if two are active, so a
    /// test also fails when two sections light up together.
    /// </summary>
    private static string? Selected(IRenderedComponent<DualSidebarLayout> cut)
        => cut.FindAll(".kom-icon-rail-item--active").SingleOrDefault()?.GetAttribute("title");

    [Fact]
    public void Icon_rail_selection_picks_what_the_panel_lists_and_hover_and_pin_expand_it()
    {
        var cut = RenderAt("/identity/users");

        Assert.Equal("Identity", Selected(cut));
        // The panel lists only the children of the selected section, in menu order.
        Assert.Equal(["Users", "Roles"], cut.FindAll(".kom-nav-group .sb-nav-item > span:last-child").Select(s => s.TextContent));
        Assert.NotNull(cut.Find(".kom-icon-rail--dark .kom-sidebar-user-avatar"));
        Assert.NotNull(cut.Find(".kom-content-body #body"));
        Assert.NotNull(cut.Find(".kom-footer--inline"));

        // Clicking another rail item swaps the panel's group label without navigating.
        cut.Find(".kom-icon-rail-item[title='Identity server']").Click();
        Assert.Equal("Identity server", cut.Find(".kom-nav-group__label").TextContent);

        // Hover expands the panel only while the pointer stays over the sidebar; the header button
        // pins it open and stores the pin in local storage as the text True.
        cut.Find(".kom-dual-sidebar").MouseEnter();
        Assert.NotNull(cut.Find(".kom-dual-sidebar--expanded .kom-dual-sidebar__panel--visible"));
        cut.Find(".kom-dual-sidebar").MouseLeave();
        Assert.Empty(cut.FindAll(".kom-dual-sidebar__panel--visible"));

        cut.Find(".kom-expand-panel__header-content button").Click();
        Assert.NotNull(cut.Find(".kom-dual-sidebar--pinned .kom-dual-sidebar__panel--visible"));
        Assert.Equal([PinnedKey, "True"], JSInterop.VerifyInvoke("localStorage.setItem").Arguments);
    }

    /// <summary>
    /// The section lookup ignores case, so /Identity/Users still selects Identity, and
    /// /identity/roles matches even though the Roles item's URL lacks its leading slash; an
    /// unmatched path such as /unknown selects Identity, not Home.
    /// </summary>
    [Theory]
    [InlineData("/Identity/Users", "Identity")]
    [InlineData("/identity/roles", "Identity")]
    [InlineData("/identityserver/clients", "Identity server")]
    [InlineData("/", "Home")]
    [InlineData("/unknown", "Identity")]
    public void The_section_follows_the_url(string path, string section)
    {
        Assert.Equal(section, Selected(RenderAt(path)));
    }

    [Fact]
    public void The_selection_follows_navigation()
    {
        var cut = RenderAt("/identity/users");

        // Navigation runs on the renderer's dispatcher so the layout's location handler can
        // re-render the component before the assertion.
        cut.InvokeAsync(() => NavigateTo("/identityserver/clients"));

        Assert.Equal("Identity server", Selected(cut));
    }

    [Fact]
    public void The_pin_is_restored_from_local_storage_and_saved_on_toggle()
    {
        // This setup answers only getItem calls for the pin key; its answer True makes the layout
        // start pinned, and toggling then stores False.
        JSInterop.Setup<string?>("localStorage.getItem", PinnedKey).SetResult("True");

        var cut = RenderAt("/");

        Assert.NotNull(cut.Find(".kom-dual-sidebar--pinned"));
        cut.Find(".kom-expand-panel__header-content button").Click();
        Assert.Empty(cut.FindAll(".kom-dual-sidebar--pinned"));
        // Single also shows that restoring the pin wrote nothing back to storage.
        var saved = JSInterop.Invocations["localStorage.setItem"].Single();
        Assert.Equal([PinnedKey, "False"], saved.Arguments);
    }

    [Fact]
    public void The_viewport_breakpoint_switches_mobile_mode()
    {
        // The init call reports mobile only when its second argument is 768; in loose mode any
        // other call would get the default false.
        JSInterop.Setup<bool>("KomThemeViewportInit", i => (int)i.Arguments[1]! == 768).SetResult(true);
        var cut = RenderAt("/");
        // The title and action set through PageLayout go to the mobile header and the actions
        // drawer, since no topbar is rendered in this mode.
        cut.InvokeAsync(() => Services.GetRequiredService<PageLayout>().Set("Users", b => b.AddMarkupContent(0, "<button id=action>Add</button>")));

        Assert.Equal("Users", cut.Find(".kom-content-wrapper--mobile-bottom-menu .kom-content-wrapper__mobile-page-title").TextContent);
        Assert.Empty(cut.FindAll(".kom-topbar"));

        cut.Find(".kom-mobile-bottom-menu__menu-button").Click();
        Assert.NotNull(cut.Find(".kom-dual-sidebar--open"));
        cut.Find(".kom-dual-sidebar-backdrop").Click();
        Assert.Empty(cut.FindAll(".kom-dual-sidebar--open, .kom-dual-sidebar-backdrop"));

        cut.Find(".kom-mobile-header__actions-button").Click();
        Assert.NotNull(cut.Find(".kom-mobile-actions-drawer #action"));

        cut.Find(".kom-mobile-bottom-menu__menu-button").Click();
        // Calling the breakpoint callback with false leaves mobile mode, closes the sidebar opened
        // just before and brings the topbar back.
        cut.InvokeAsync(() => cut.Instance.OnViewportBreakpointChanged(false));
        Assert.Empty(cut.FindAll(".kom-mobile-header, .kom-mobile-bottom-menu, .kom-dual-sidebar--open"));
        Assert.NotNull(cut.Find(".kom-topbar"));
    }

    [Fact]
    public async Task Disposing_the_layout_ends_its_navigation_and_viewport_subscriptions()
    {
        // Every viewport init call returns false, so the layout starts in desktop mode but still
        // subscribes.
        JSInterop.Setup<bool>("KomThemeViewportInit", _ => true).SetResult(false);
        var navigation = Services.GetRequiredService<NavigationManager>();
        // The private field behind LocationChanged is null once every handler is removed, which is
        // how the test sees the layout unsubscribe.
        var handlers = typeof(NavigationManager).GetField("_locationChanged", BindingFlags.NonPublic | BindingFlags.Instance)!;
        RenderAt("/");
        Assert.NotNull(handlers.GetValue(navigation));

        await DisposeComponentsAsync();

        Assert.Null(handlers.GetValue(navigation));
        JSInterop.VerifyInvoke("KomThemeViewportDispose");
    }
}

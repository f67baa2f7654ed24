/*
 * Checks the top-menu layout: main navigation as one dropdown per group, a page header bar fed by
 * PageLayout, and a drawer that repeats the menu. The header bar appears only after a page sets
 * something on PageLayout.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.KomTheme.Blazor.Layouts;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class TopMenuLayoutTests : KomTestContext
{
    /// <summary>
    /// Matches the item list of whichever dropdown is open in the main navigation.
    /// </summary>
    private const string Dropdown = "nav[aria-label='Main navigation'] .sb-nav-menu";

    [Fact]
    public void Renders_navigation_dropdowns_page_header_drawer_body_and_footer()
    {
        var cut = Render<TopMenuLayout>(p => p.Add(l => l.Body, "<p id=body>page</p>"));
        cut.InvokeAsync(() => Services.GetRequiredService<PageLayout>().Set("Users",
            b => b.AddMarkupContent(0, "<button id=action>Add</button>"), new BreadcrumbItem("Identity")));

        Assert.Equal("Users", cut.Find(".kom-page-header-bar .kom-topbar-page-title").TextContent);
        Assert.Equal("Identity", cut.Find(".kom-page-header-bar .sufi-breadcrumbs li").TextContent);
        Assert.NotNull(cut.Find(".kom-page-header-bar .kom-topbar-page-actions #action"));
        Assert.NotNull(cut.Find(".kom-topbar-toolbar .bell"));
        Assert.NotNull(cut.Find(".sb-container .kom-content-body #body"));
        Assert.NotNull(cut.Find(".kom-footer--top-menu"));

        // One dropdown open at a time; clicking the open one closes it.
        cut.Find("button:contains('Identity')").Click();
        Assert.Equal(["Users", "Roles"], cut.FindAll(Dropdown + " span").Select(s => s.TextContent));
        cut.Find("button:contains('Identity server')").Click();
        Assert.Equal(["Clients"], cut.FindAll(Dropdown + " span").Select(s => s.TextContent));
        cut.Find("button:contains('Identity server')").Click();
        Assert.Empty(cut.FindAll(Dropdown));

        // The menu button opens a drawer with all three top-level rows and only Identity expanded;
        // its close button removes the drawer.
        cut.Find(".kom-topbar__menu-button").Click();
        Assert.Contains("Menu", cut.Find(".sb-drawer__header").TextContent);
        Assert.Equal(3, cut.FindAll(".sb-drawer .kom-menu-item--row").Count);
        Assert.Equal(["Identity"], cut.FindAll(".sb-drawer .kom-menu-item--expanded .kom-menu-item__text").Select(s => s.TextContent));
        cut.Find(".sb-drawer__close").Click();
        Assert.Empty(cut.FindAll(".sb-drawer"));
    }

    [Fact]
    public void Leaves_out_the_page_header_bar_when_the_page_sets_nothing()
    {
        var cut = Render<TopMenuLayout>();

        Assert.Empty(cut.FindAll(".kom-page-header-bar"));
    }
}

/*
 * Renders the side-menu layout with a body and uses PageLayout to add a title, an action button
 * and a breadcrumb. It then checks where each piece lands. PageLayout is a shared service, so it
 * is set after render on the dispatcher, and the topbar re-renders. The sidebar and mobile toggles
 * add a state class on the first click and remove it on the second. Options registered before
 * rendering can hide the breadcrumbs, footer and toggle.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.KomTheme.Blazor.DependencyInjection;
using ValdeRa.KomTheme.Blazor.Layouts;
using ValdeRa.SufiAbp.UI.Blazor.LayoutHooks;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class SideMenuLayoutTests : KomTestContext
{
    private IRenderedComponent<SideMenuLayout> RenderWithPage()
    {
        var cut = Render<SideMenuLayout>(p => p.Add(l => l.Body, "<p id=body>page</p>"));
        // Set takes the title, a render fragment for the actions and then breadcrumb items.
        cut.InvokeAsync(() => Services.GetRequiredService<PageLayout>().Set("Users",
            b => b.AddMarkupContent(0, "<button id=action>Add</button>"), new BreadcrumbItem("Identity")));
        return cut;
    }

    [Fact]
    public void Renders_the_brand_page_header_toolbar_menu_hooks_body_and_footer()
    {
        var cut = RenderWithPage();

        Assert.Equal("SufiAbp", cut.Find(".kom-topbar-brand__name").TextContent);
        Assert.Equal("Users", cut.Find(".kom-topbar-page-title").TextContent);
        Assert.Equal("Identity", cut.Find(".sufi-breadcrumbs li").TextContent);
        Assert.NotNull(cut.Find(".kom-topbar-page-actions #action"));
        Assert.NotNull(cut.Find(".kom-topbar-toolbar .bell"));
        // Three top-level items from the Main menu, with only Identity expanded by default.
        Assert.Equal(3, cut.FindAll(".kom-sidebar__nav .sb-nav-menu > .kom-menu-item").Count);
        Assert.Equal(["Identity"], cut.FindAll(".kom-menu-item--expanded .kom-menu-item__text").Select(s => s.TextContent));
        // The layout places hooks named Body.First and Body.Last, in that order.
        Assert.Equal(["Body.First", "Body.Last"], cut.FindComponents<SufiAbpLayoutHook>().Select(h => h.Instance.Name));
        Assert.NotNull(cut.Find(".kom-content-body #body"));
        Assert.Contains("Powered with love", cut.Find(".kom-footer").TextContent);

        cut.Find(".kom-sidebar__toggle").Click();
        Assert.NotNull(cut.Find(".kom-app-shell__sidebar--collapsed .kom-sidebar--collapsed"));
        cut.Find(".kom-sidebar__toggle").Click();
        Assert.Empty(cut.FindAll(".kom-app-shell__sidebar--collapsed"));

        cut.Find(".kom-topbar__menu-button").Click();
        Assert.NotNull(cut.Find(".kom-app-shell--mobile-sidebar-open"));
        cut.Find(".kom-topbar__menu-button").Click();
        Assert.Empty(cut.FindAll(".kom-app-shell--mobile-sidebar-open"));
    }

    [Fact]
    public void Options_turn_breadcrumbs_footer_and_sidebar_toggle_off()
    {
        // Registering the theme again with a configure callback changes the options this layout
        // reads when it renders.
        Services.AddKomThemeBlazor(o =>
        {
            o.ShowBreadcrumbs = false;
            o.ShowFooter = false;
            o.ShowSidebarToggle = false;
        });

        var cut = RenderWithPage();

        Assert.Equal("Users", cut.Find(".kom-topbar-page-title").TextContent);
        Assert.Empty(cut.FindAll(".sufi-breadcrumbs"));
        Assert.Empty(cut.FindAll(".kom-footer"));
        Assert.Empty(cut.FindAll(".kom-sidebar__toggle"));
    }
}

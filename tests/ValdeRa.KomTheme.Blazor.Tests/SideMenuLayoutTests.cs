using Bunit;
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.KomTheme.Blazor.Layouts;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class SideMenuLayoutTests : KomTestContext
{
    [Fact]
    public void Renders_the_brand_page_header_toolbar_menu_body_and_footer()
    {
        var cut = Render<SideMenuLayout>(p => p.Add(l => l.Body, b => b.AddMarkupContent(0, "<p id=body>page</p>")));
        cut.InvokeAsync(() => Services.GetRequiredService<PageLayout>().Set("Users",
            b => b.AddMarkupContent(0, "<button id=action>Add</button>"), new BreadcrumbItem("Identity")));

        Assert.Equal("SufiAbp", cut.Find(".kom-topbar-brand__name").TextContent);
        Assert.Equal("Users", cut.Find(".kom-topbar-page-title").TextContent);
        Assert.Equal("Identity", cut.Find(".sufi-breadcrumbs li").TextContent);
        Assert.NotNull(cut.Find(".kom-topbar-page-actions #action"));
        Assert.NotNull(cut.Find(".kom-topbar-toolbar .bell"));
        Assert.Equal(3, cut.FindAll(".kom-sidebar__nav .sb-nav-menu > .kom-menu-item").Count);
        Assert.NotNull(cut.Find(".kom-content-body #body"));
        Assert.Contains("Powered with love", cut.Find(".kom-footer").TextContent);

        cut.Find(".kom-sidebar__toggle").Click();
        Assert.NotNull(cut.Find(".kom-app-shell__sidebar--collapsed .kom-sidebar--collapsed"));
    }
}

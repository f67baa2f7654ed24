/*
 * Checks the bare layouts: EmptyLayout wraps the body in a theme root whose dir attribute follows
 * CurrentUICulture. AccountLayout nests inside EmptyLayout and places the application name as a
 * heading directly before the page content.
 */
using System.Globalization;
using Bunit;
using Microsoft.AspNetCore.Components;
using ValdeRa.KomTheme.Blazor.Layouts;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class EmptyAndAccountLayoutTests : KomTestContext
{
    [Fact]
    public void EmptyLayout_renders_the_bare_body()
    {
        var cut = Render<EmptyLayout>(p => p.Add(l => l.Body, "<p id=body>page</p>"));

        Assert.Equal("ltr", cut.Find(".sb-theme").GetAttribute("dir"));
        Assert.NotNull(cut.Find(".sb-theme #body"));
        Assert.Empty(cut.FindAll(".kom-topbar, .kom-footer"));
    }

    [Fact]
    public void A_right_to_left_ui_culture_gives_rtl_in_the_empty_and_the_theme_layouts()
    {
        var culture = CultureInfo.CurrentUICulture;
        // Arabic is a right-to-left culture; the previous culture is restored in finally so later
        // tests on the thread keep left-to-right.
        CultureInfo.CurrentUICulture = new CultureInfo("ar");
        try
        {
            Assert.Equal("rtl", Render<EmptyLayout>().Find(".sb-theme").GetAttribute("dir"));
            Assert.Equal("rtl", Render<SideMenuLayout>().Find(".sb-theme").GetAttribute("dir"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void AccountLayout_shows_the_app_name_above_the_sign_in_page_inside_EmptyLayout()
    {
        // LayoutView renders AccountLayout and the layout it sits in around the child content, as
        // the router would.
        var cut = Render<LayoutView>(p => p
            .Add(v => v.Layout, typeof(AccountLayout))
            .AddChildContent("<form id=login></form>"));

        Assert.Equal("SufiAbp", cut.Find(".sb-theme .kom-account-layout h1").TextContent);
        // The adjacent-sibling selector requires the form to follow the heading directly.
        Assert.NotNull(cut.Find(".kom-account-layout h1 + #login"));
    }
}

/*
 * Renders the Routes and App components with this test assembly added, so the pages declared in it
 * become routable. Routes puts a page in its own layout or in the default side-menu shell, and
 * sends anonymous visitors to the sign-in address with a return URL. For a refused or unknown
 * address, Routes shows localized 403 and 404 pages. App covers the same cases but shows inline
 * alert messages instead.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.KomTheme.Blazor.Components;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class RoutingTests : KomTestContext
{
    private IRenderedComponent<Routes> RenderRoutes(string uri)
    {
        NavigateTo(uri);
        // AdditionalAssemblies lets the router find page components declared in the test assembly.
        return Render<Routes>(p => p.Add(r => r.AdditionalAssemblies, [typeof(OpenPage).Assembly]));
    }

    private IRenderedComponent<App> RenderApp(string uri)
    {
        NavigateTo(uri);
        return Render<App>(p => p.Add(a => a.AdditionalAssemblies, [typeof(OpenPage).Assembly]));
    }

    [Theory]
    [InlineData("/open", "OpenPage", "kom-app-shell")]
    [InlineData("/top", "TopPage", "kom-page-header-bar")]
    public void Routes_renders_a_page_in_its_layout_or_the_default_layout(string uri, string page, string layoutClass)
    {
        var cut = RenderRoutes(uri);
        // A title is set so a layout that hides its header bar when the page sets nothing still
        // renders it.
        cut.InvokeAsync(() => Services.GetRequiredService<SufiAbp.UI.Blazor.Layouts.PageLayout>().Set("Title"));

        Assert.Equal(page, cut.Find(".kom-content-body #page").TextContent);
        Assert.NotEmpty(cut.FindAll("." + layoutClass));
    }

    [Fact]
    public void Routes_sends_an_anonymous_visitor_to_sign_in_with_the_return_url()
    {
        RenderRoutes("/secure");

        // The return URL is the requested path without its leading slash.
        Assert.Equal("http://localhost/Account/Login?returnUrl=secure", CurrentUri);
    }

    [Fact]
    public void Routes_shows_the_403_page_in_the_default_layout_to_a_user_without_access()
    {
        // Signed in but without the admin role, so the /admin page is refused.
        Auth.SetAuthorized("jane");

        var cut = RenderRoutes("/admin");

        Assert.Equal("403", cut.Find(".kom-app-shell .sufi-error-page h1").TextContent);
        Assert.Equal("Not authorized", cut.Find(".sufi-error-page h2").TextContent);
        Assert.Empty(cut.FindAll("#page"));
    }

    [Fact]
    public void Routes_shows_the_localized_404_page_in_the_default_layout_for_an_unknown_address()
    {
        var cut = RenderRoutes("/nowhere");

        Assert.Equal("404", cut.Find(".kom-app-shell .sufi-error-page h1").TextContent);
        Assert.Equal("Page not found", cut.Find(".sufi-error-page h2").TextContent);
    }

    [Fact]
    public void Routes_lets_a_user_with_the_role_see_the_page()
    {
        // Adding the admin role is what lets the same address render the page.
        Auth.SetAuthorized("admin");
        Auth.SetRoles("admin");

        var cut = RenderRoutes("/admin");

        Assert.Equal("AdminPage", cut.Find("#page").TextContent);
    }

    [Fact]
    public void App_routes_redirects_and_shows_inline_messages()
    {
        Assert.Equal("OpenPage", RenderApp("/open").Find(".kom-app-shell #page").TextContent);

        RenderApp("/secure");
        Assert.Equal("http://localhost/Account/Login?returnUrl=secure", CurrentUri);

        // App reports an unknown address as an inline alert inside the shell, not as an error
        // page.
        Assert.Contains("nothing at this address", RenderApp("/nowhere").Find(".kom-app-shell p[role=alert]").TextContent);

        Auth.SetAuthorized("jane");
        Assert.Contains("not authorized", RenderApp("/admin").Find("p[role=alert]").TextContent);
    }
}

/*
 * Base class for the component tests; its constructor fills the bUnit service collection before
 * any render. The Main menu has three top-level items: Home at the root, Identity with two pages,
 * and Identity server, which is collapsed and has no URL of its own. The layout tests rely on
 * these for section names and panel contents. The navigation helpers drive and read the same
 * NavigationManager the components use.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.KomTheme.Blazor.DependencyInjection;
using ValdeRa.SufiAbp;
using ValdeRa.SufiAbp.UI.Navigation;
using ValdeRa.SufiAbp.UI.Toolbars;

namespace ValdeRa.KomTheme.Blazor.Tests;

/// <summary>
/// Joins the theme as the example host does: the stand-in services, AddKomThemeBlazor, a "Main"
/// and a "User" menu, a main toolbar, and bUnit's authorization and loose JS interop.
/// </summary>
public abstract class KomTestContext : BunitContext
{
    /// <summary>
    /// Lets tests sign a user in and set claims and roles; until they do, the visitor is anonymous.
    /// </summary>
    protected BunitAuthorizationContext Auth { get; }

    protected KomTestContext()
    {
        Services.AddSufiAbpStandIns();
        Services.AddKomThemeBlazor();
        Services.AddSingleton(new ApplicationMenu("Main")
        {
            Items =
            {
                new ApplicationMenuItem("Home", "Home", "/"),
                new ApplicationMenuItem("Identity", "Identity", "/identity")
                {
                    Icon = "lock",
                    Items =
                    {
                        new ApplicationMenuItem("Identity.Users", "Users", "/identity/users"),
                        new ApplicationMenuItem("Identity.Roles", "Roles", "identity/roles"),
                    },
                },
                new ApplicationMenuItem("IdentityServer", "Identity server")
                {
                    IsCollapsed = true,
                    Items = { new ApplicationMenuItem("IdentityServer.Clients", "Clients", "/identityserver/clients") },
                },
            },
        });
        Services.AddSingleton(new ApplicationMenu("User")
        {
            Items =
            {
                new ApplicationMenuItem("User.Profile", "Profile", "/profile"),
                new ApplicationMenuItem("User.Docs", "Docs", "/docs") { Target = "_blank" },
                new ApplicationMenuItem("Account.Logout", "Host sign-out", "/account/logout"),
            },
        });
        Services.AddSingleton(new Toolbar("Main") { Items = { new ToolbarItem(typeof(ToolbarBell)) } });
        Auth = AddAuthorization();
        // Loose mode answers JS calls that have no setup with default values, so layouts that call
        // scripts render without per-test setups.
        JSInterop.Mode = JSRuntimeMode.Loose;
    }

    protected void NavigateTo(string uri) => Services.GetRequiredService<Microsoft.AspNetCore.Components.NavigationManager>().NavigateTo(uri);

    protected string CurrentUri => Services.GetRequiredService<Microsoft.AspNetCore.Components.NavigationManager>().Uri;

    /// <summary>
    /// Minimal toolbar item whose bell span lets tests find the toolbar's contents.
    /// </summary>
    public class ToolbarBell : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
            => builder.AddMarkupContent(0, "<span class=\"bell\"></span>");
    }
}

/*
 * Tests the two user widgets in the sidebar: the avatar and the profile block. For a guest the
 * avatar is a sign-in button; for a signed-in user it opens a menu showing the name, the email and
 * the User menu. The avatar menu leaves out sign-out items, found by item name or logout URL, and
 * adds its own Sign out. Both widgets build the same initials from the user name.
 */
using System.Security.Claims;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.KomTheme.Blazor.Components.User;
using ValdeRa.SufiAbp.UI.Navigation;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class UserComponentTests : KomTestContext
{
    /// <summary>
    /// An email claim is added only when one is given, so some users have no email.
    /// </summary>
    private void SignIn(string userName, string? email = null)
    {
        Auth.SetAuthorized(userName);
        if (email is not null)
        {
            Auth.SetClaims(new Claim(ClaimTypes.Email, email));
        }
    }

    /// <summary>
    /// Clicking the avatar button opens the menu; tests click it again to reopen the menu after an
    /// item closes it.
    /// </summary>
    private IRenderedComponent<SidebarUserAvatar> RenderOpenAvatarMenu()
    {
        var cut = Render<SidebarUserAvatar>();
        cut.Find(".kom-sidebar-user-avatar__button").Click();
        return cut;
    }

    /// <summary>
    /// The menu items' texts, without their icons.
    /// </summary>
    private static IEnumerable<string> ItemTexts(IRenderedComponent<SidebarUserAvatar> cut)
        => cut.FindAll(".sb-menu-item").Select(i => i.LastChild!.TextContent);

    [Fact]
    public void Avatar_for_a_guest_is_a_sign_in_button_to_LoginUrl()
    {
        var cut = Render<SidebarUserAvatar>();

        cut.Find(".kom-sidebar-user-avatar--guest button").Click();

        // The guest button goes to LoginUrl, here /Account/Login, with no return URL.
        Assert.Equal("http://localhost/Account/Login", CurrentUri);
    }

    [Fact]
    public void Avatar_menu_lists_the_user_and_the_user_menu_and_opens_and_signs_out()
    {
        SignIn("jane doe", "jane@example.test");

        var cut = RenderOpenAvatarMenu();

        Assert.Equal("JD", cut.Find(".kom-sidebar-user-avatar__initials").TextContent);
        Assert.Equal("jane doe", cut.Find(".kom-sidebar-user-menu__name").TextContent);
        Assert.Equal("jane@example.test", cut.Find(".kom-sidebar-user-menu__email").TextContent);
        Assert.Equal(["Profile", "Docs", "Sign out"], ItemTexts(cut));

        // Profile navigates within the app and closes the menu.
        cut.Find(".sb-menu-item:contains('Profile')").Click();
        Assert.Equal("http://localhost/profile", CurrentUri);
        Assert.Empty(cut.FindAll(".sb-menu__list"));

        cut.Find(".kom-sidebar-user-avatar__button").Click();
        cut.Find(".sb-menu-item:contains('Docs')").Click();
        // Docs goes through JS open with its URL and _blank target, so the current address stays
        // on /profile.
        Assert.Equal(["/docs", "_blank"], JSInterop.VerifyInvoke("open").Arguments);
        Assert.Equal("http://localhost/profile", CurrentUri);

        cut.Find(".kom-sidebar-user-avatar__button").Click();
        cut.Find(".sb-menu-item:contains('Sign out')").Click();
        // Sign out navigates to the logout address.
        Assert.Equal("http://localhost/Account/Logout", CurrentUri);
    }

    [Fact]
    public void Avatar_menu_hides_sign_out_items_by_name_or_url_and_reloads_on_navigation()
    {
        SignIn("jane");
        var userMenu = Services.GetServices<ApplicationMenu>().Single(m => m.Name == "User");
        // Its name is not the logout name, but its URL matches the logout URL apart from case, so
        // it stays hidden.
        userMenu.Items.Add(new ApplicationMenuItem("Account.Exit", "Exit", "/Account/LogOut"));
        var cut = RenderOpenAvatarMenu();
        Assert.Equal(["Profile", "Docs", "Sign out"], ItemTexts(cut));

        // The menu reloads on a location change, so an item added after the first render appears
        // after navigating; WaitForAssertion gives that reload time to finish.
        userMenu.Items.Add(new ApplicationMenuItem("User.Help", "Help", "/help"));
        cut.InvokeAsync(() => NavigateTo("/elsewhere"));

        cut.WaitForAssertion(() => Assert.NotNull(cut.Find(".sb-menu-item:contains('Help')")));
    }

    [Theory]
    [InlineData("jane doe", "JD")]
    [InlineData("admin", "AD")]
    [InlineData("x", "X")]
    [InlineData("", "?")]
    public void Avatar_and_profile_initials(string userName, string initials)
    {
        SignIn(userName);

        Assert.Equal(initials, Render<SidebarUserAvatar>().Find(".kom-sidebar-user-avatar__initials").TextContent);
        Assert.Equal(initials, Render<SidebarUserProfile>().Find(".kom-sidebar-user-profile__avatar").TextContent);
    }

    [Fact]
    public void Profile_shows_initials_name_and_email_and_nothing_for_a_guest()
    {
        // A guest gets the profile container with no children.
        Assert.Empty(Render<SidebarUserProfile>().Find(".kom-sidebar-user-profile").Children);

        SignIn("jane doe", "jane@example.test");
        var cut = Render<SidebarUserProfile>();

        Assert.Equal("jane doe", cut.Find(".kom-sidebar-user-profile__name").TextContent);
        Assert.Equal("jane@example.test", cut.Find(".kom-sidebar-user-profile__email").TextContent);
    }
}

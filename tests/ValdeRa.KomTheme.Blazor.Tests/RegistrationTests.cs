/*
 * Calls AddKomThemeBlazor on a plain ServiceCollection, outside bUnit, with two callbacks. The
 * first ignores its argument and only sets a flag. The second turns the footer off in
 * KomThemeBlazorOptions. The flag is checked only after both option values have been read from the
 * built provider.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using ValdeRa.KomTheme.Blazor.DependencyInjection;
using ValdeRa.KomTheme.Blazor.Layouts;
using ValdeRa.KomTheme.Options;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class RegistrationTests
{
    [Fact]
    public void AddKomThemeBlazor_registers_the_layouts_and_configures_the_options()
    {
        var services = new ServiceCollection();
        var themeConfigured = false;
        services.AddKomThemeBlazor(_ => themeConfigured = true, o => o.ShowFooter = false);
        var provider = services.BuildServiceProvider();

        // KomLayouts maps each layout name to its component type statically, so these checks need
        // no provider.
        Assert.Equal(typeof(SideMenuLayout), KomLayouts.SideMenu);
        Assert.Equal(typeof(TopMenuLayout), KomLayouts.TopMenu);
        Assert.Equal(typeof(DualSidebarLayout), KomLayouts.DualSidebar);
        Assert.Equal(typeof(AccountLayout), KomLayouts.Account);
        Assert.Equal(typeof(EmptyLayout), KomLayouts.Empty);
        Assert.False(provider.GetRequiredService<IOptions<KomThemeBlazorOptions>>().Value.ShowFooter);
        Assert.NotNull(provider.GetRequiredService<IOptions<KomThemeOptions>>().Value);
        Assert.True(themeConfigured);
    }
}

/*
 * Registers the Blazor version of the Kom theme. Every overload funnels into the three-argument
 * form. That form first points the static KomLayouts slots at this assembly's layout components,
 * then passes both option callbacks to the core AddKomTheme registration.
 */
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.KomTheme.Blazor.Layouts;
using ValdeRa.KomTheme.Options;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;

namespace ValdeRa.KomTheme.Blazor.DependencyInjection;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddKomThemeBlazor(
        this IServiceCollection services)
    {
        // No-op callbacks leave both option sets at their defaults.
        return AddKomThemeBlazor(services, _ => { }, _ => { });
    }

    public static IServiceCollection AddKomThemeBlazor(
        this IServiceCollection services,
        Action<KomThemeBlazorOptions> configureBlazorOptions)
    {
        // Theme options keep their defaults, and only the Blazor options are configured.
        return AddKomThemeBlazor(services, _ => { }, configureBlazorOptions);
    }

    public static IServiceCollection AddKomThemeBlazor(
        this IServiceCollection services,
        Action<KomThemeOptions> configureThemeOptions,
        Action<KomThemeBlazorOptions> configureBlazorOptions)
    {
        // Register Blazor-specific layout types
        KomLayouts.SideMenu = typeof(SideMenuLayout);
        KomLayouts.TopMenu = typeof(TopMenuLayout);
        KomLayouts.DualSidebar = typeof(DualSidebarLayout);
        KomLayouts.Account = typeof(AccountLayout);
        KomLayouts.Empty = typeof(EmptyLayout);

        // KomLayouts is static, so these assignments apply process-wide and a later call
        // overwrites them. The same collection is returned for chaining.
        ValdeRa.KomTheme.DependencyInjection.ServiceCollectionExtensions.AddKomTheme(services, configureThemeOptions, configureBlazorOptions);
        return services;
    }
}

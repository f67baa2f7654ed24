/*
 * Registers the two configure actions with the options system; they run when KomThemeOptions or
 * KomThemeBlazorOptions is resolved, not during this call.
 */
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.KomTheme.Options;

namespace ValdeRa.KomTheme.DependencyInjection;

/// <summary>
/// Shared theme registration: configures both option sets.
/// </summary>
public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddKomTheme(
        IServiceCollection services,
        Action<KomThemeOptions> configureThemeOptions,
        Action<KomThemeBlazorOptions> configureBlazorOptions)
    {
        services.Configure(configureThemeOptions);
        services.Configure(configureBlazorOptions);
        return services;
    }
}

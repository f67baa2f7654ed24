// Registers the host framework's stand-in services, as the host framework would.
using Microsoft.Extensions.DependencyInjection;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;
using ValdeRa.SufiAbp.UI.Branding;
using ValdeRa.SufiAbp.UI.Browser;
using ValdeRa.SufiAbp.UI.Navigation;
using ValdeRa.SufiAbp.UI.Toolbars;
using Volo.Abp.Users;

namespace ValdeRa.SufiAbp;

public static class SufiAbpServiceCollectionExtensions
{
    public static IServiceCollection AddSufiAbpStandIns(this IServiceCollection services)
    {
        services.AddLocalization();
        services.AddOptions();
        services.AddScoped<IMenuManager, MenuManager>();
        services.AddScoped<IToolbarManager, ToolbarManager>();
        services.AddScoped<ILocalStorageService, LocalStorageService>();
        services.AddScoped<IBrandingProvider, DefaultBrandingProvider>();
        services.AddScoped<PageLayout>();
        services.AddScoped<ICurrentUser, CurrentUser>();
        return services;
    }
}

using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using ValdeRa.KomTheme.Options;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;
using ValdeRa.SufiAbp.UI.Branding;
using ValdeRa.SufiAbp.UI.Localization;
using ValdeRa.SufiAbp.UI.Navigation;
using ValdeRa.SufiAbp.UI.Toolbars;
using ValdeRa.SufiBlazor.Theming;

namespace ValdeRa.KomTheme.Blazor.Layouts;

/// <summary>
/// Base of the theme's page layouts: loads the "Main" menu and the main toolbar, exposes the page's
/// PageLayout, branding, options and texts, and re-renders when the page changes its PageLayout.
/// </summary>
public abstract class KomLayoutBase : LayoutComponentBase, IDisposable
{
    [Inject] protected NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private IMenuManager MenuManager { get; set; } = default!;
    [Inject] private IToolbarManager ToolbarManager { get; set; } = default!;
    [Inject] protected PageLayout PageLayout { get; set; } = default!;
    [Inject] protected IBrandingProvider BrandingProvider { get; set; } = default!;
    [Inject] protected IOptions<KomThemeBlazorOptions> BlazorOptions { get; set; } = default!;
    [Inject] protected IStringLocalizer<SufiAbpFrameworkResource> L { get; set; } = default!;

    protected IReadOnlyList<ApplicationMenuItem> MenuItems { get; private set; } = [];
    protected IReadOnlyList<ToolbarItem> ToolbarItems { get; private set; } = [];
    protected SbTheme CurrentTheme { get; } = SbTheme.Light;
    protected SbDirection Direction { get; private set; }

    /// <summary>
    /// Goes up each time the page changes PageLayout; passed to KomTopBar so it renders again.
    /// </summary>
    protected int LayoutContentVersion { get; private set; }

    protected override async Task OnInitializedAsync()
    {
        // A right-to-left UI culture gives Rtl, as in EmptyLayout.
        Direction = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? SbDirection.Rtl : SbDirection.Ltr;
        PageLayout.Changed += OnPageLayoutChanged;
        MenuItems = (await MenuManager.GetAsync("Main")).Items;
        ToolbarItems = (await ToolbarManager.GetAsync("Main")).Items;
        await OnInitializedLayoutAsync();
    }

    /// <summary>
    /// Runs once the menu and toolbar are loaded.
    /// </summary>
    protected virtual Task OnInitializedLayoutAsync() => Task.CompletedTask;

    private void OnPageLayoutChanged()
    {
        LayoutContentVersion++;
        _ = InvokeAsync(StateHasChanged);
    }

    public virtual void Dispose()
    {
        PageLayout.Changed -= OnPageLayoutChanged;
    }
}

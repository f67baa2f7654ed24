namespace ValdeRa.KomTheme.Options;

/// <summary>
/// Switches for the Blazor layouts' chrome; each is on by default.
/// </summary>
public class KomThemeBlazorOptions
{
    public bool ShowBreadcrumbs { get; set; } = true;
    public bool ShowFooter { get; set; } = true;
    public bool ShowSidebarToggle { get; set; } = true;
    public bool ExpandOnHover { get; set; } = true;
    public bool IconRailDarkMode { get; set; } = true;
}

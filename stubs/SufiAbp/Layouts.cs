// Stand-in for the host framework's layout services (ValdeRa.SufiAbp.UI.Blazor.Layouts): the
// layout types a theme registers, and the page's title, breadcrumbs and toolbar content.
using Microsoft.AspNetCore.Components;

namespace ValdeRa.SufiAbp.UI.Blazor.Layouts;

public static class KomLayouts
{
    public static Type? SideMenu { get; set; }
    public static Type? TopMenu { get; set; }
    public static Type? DualSidebar { get; set; }
    public static Type? Account { get; set; }
    public static Type? Empty { get; set; }
}

public record BreadcrumbItem(string Text, string? Url = null);

/// <summary>
/// Scoped: what the current page shows in the layout's header. Set raises Changed.
/// </summary>
public class PageLayout
{
    public string? Title { get; private set; }
    public List<BreadcrumbItem> BreadcrumbItems { get; } = new();
    public RenderFragment? ToolbarContent { get; private set; }

    public event Action? Changed;

    public void Set(string? title, RenderFragment? toolbarContent = null, params BreadcrumbItem[] breadcrumbItems)
    {
        Title = title;
        ToolbarContent = toolbarContent;
        BreadcrumbItems.Clear();
        BreadcrumbItems.AddRange(breadcrumbItems);
        Changed?.Invoke();
    }
}

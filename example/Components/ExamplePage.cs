using Microsoft.AspNetCore.Components;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;

namespace ValdeRa.KomTheme.Example.Components;

/// <summary>
/// An example page: sets its title, a breadcrumb and page toolbar content in PageLayout.
/// </summary>
public abstract class ExamplePage : ComponentBase
{
    private static readonly RenderFragment Toolbar = builder => builder.AddMarkupContent(0,
        "<button type=\"button\" class=\"sb-button\" onclick=\"alert('Page action')\">Page action</button>");

    [Inject] private PageLayout PageLayout { get; set; } = default!;

    protected abstract string Title { get; }

    protected override void OnInitialized()
        => PageLayout.Set(Title, Toolbar, new BreadcrumbItem("Example", "/"), new BreadcrumbItem(Title));
}

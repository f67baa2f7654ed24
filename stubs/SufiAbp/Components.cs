// Stand-ins for the host framework's slot components (ValdeRa.SufiAbp.UI.Blazor.*). The error
// page and breadcrumbs render plain HTML; the other slots are plain and render nothing.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ValdeRa.SufiAbp.UI.Blazor.Layouts;

namespace ValdeRa.SufiAbp.UI.Blazor.Components
{
    public class SufiAbpErrorPage : ComponentBase
    {
        [Parameter] public int StatusCode { get; set; }
        [Parameter] public string? Title { get; set; }
        [Parameter] public string? Message { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "sufi-error-page");
            builder.AddMarkupContent(2, $"<h1>{StatusCode}</h1>");
            builder.OpenElement(3, "h2");
            builder.AddContent(4, Title);
            builder.CloseElement();
            builder.OpenElement(5, "p");
            builder.AddContent(6, Message);
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Lists PageLayout.BreadcrumbItems, after a home crumb when ShowHome is set.
    /// </summary>
    public class SufiAbpBreadcrumbs : ComponentBase
    {
        [Inject] private PageLayout PageLayout { get; set; } = default!;
        [Parameter] public bool ShowHome { get; set; } = true;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "ol");
            builder.AddAttribute(1, "class", "sufi-breadcrumbs");
            var items = PageLayout.BreadcrumbItems.AsEnumerable();
            if (ShowHome)
            {
                items = items.Prepend(new BreadcrumbItem("Home", "/"));
            }
            foreach (var item in items)
            {
                builder.OpenElement(2, "li");
                if (item.Url is null)
                {
                    builder.AddContent(3, item.Text);
                }
                else
                {
                    builder.OpenElement(4, "a");
                    builder.AddAttribute(5, "href", item.Url);
                    builder.AddContent(6, item.Text);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }

    public class SufiAbpPageAlert : ComponentBase
    {
    }

    public class SufiAbpPageToolbar : ComponentBase
    {
    }

    public class SufiAbpDynamicLayoutComponent : ComponentBase
    {
    }

    public class SufiAbpOverlayHost : ComponentBase
    {
    }
}

namespace ValdeRa.SufiAbp.UI.Blazor.LayoutHooks
{
    public class SufiAbpLayoutHook : ComponentBase
    {
        [Parameter] public string? Name { get; set; }
    }
}

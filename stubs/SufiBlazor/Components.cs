// Stand-ins for the component library's components (ValdeRa.SufiBlazor.Components.*): plain HTML
// with the parameters the theme passes.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using ValdeRa.SufiBlazor.Icons;

namespace ValdeRa.SufiBlazor.Components
{
    public enum SbSize { ExtraSmall, Small, Large }

    public enum SbPlacement { Right }

    public enum SbButtonVariant { Ghost }

    public enum SbDrawerPlacement { Left, Bottom }

    public enum SbContainerMaxWidth { ExtraLarge }
}

namespace ValdeRa.SufiBlazor.Components.Common
{
    /// <summary>
    /// Shows the SufiIcons glyph for Name; an unknown name shows nothing.
    /// </summary>
    public class SbIcon : ComponentBase
    {
        [Parameter] public string? Name { get; set; }
        [Parameter] public SbSize Size { get; set; } = SbSize.Small;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", $"sb-icon sb-icon--{Size.ToString().ToLowerInvariant()}");
            builder.AddAttribute(2, "aria-hidden", "true");
            builder.AddContent(3, SufiIcons.GetIcon(Name ?? ""));
            builder.CloseElement();
        }
    }
}

namespace ValdeRa.SufiBlazor.Components.Actions
{
    public class SbButton : ComponentBase
    {
        [Parameter] public SbButtonVariant Variant { get; set; }
        [Parameter] public SbSize Size { get; set; } = SbSize.Small;
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? AdditionalAttributes { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", $"sb-button sb-button--{Variant.ToString().ToLowerInvariant()}");
            builder.AddMultipleAttributes(3, AdditionalAttributes);
            builder.AddAttribute(4, "onclick", OnClick);
            builder.AddContent(5, ChildContent);
            builder.CloseElement();
        }
    }
}

namespace ValdeRa.SufiBlazor.Components.Navigation
{
    public class SbNavMenu : ComponentBase
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "sb-nav-menu");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// A NavLink, so the framework marks it "active" when the URL matches by Match.
    /// </summary>
    public class SbNavItem : ComponentBase
    {
        [Parameter] public string? Href { get; set; }
        [Parameter] public string? Text { get; set; }
        [Parameter] public NavLinkMatch Match { get; set; } = NavLinkMatch.Prefix;
        [Parameter] public RenderFragment? Icon { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<NavLink>(0);
            builder.AddComponentParameter(1, "class", "sb-nav-item");
            builder.AddComponentParameter(2, "href", Href);
            builder.AddComponentParameter(3, nameof(NavLink.Match), Match);
            builder.AddComponentParameter(4, nameof(NavLink.ChildContent), (RenderFragment)(inner =>
            {
                inner.AddContent(5, Icon);
                inner.OpenElement(6, "span");
                inner.AddContent(7, Text);
                inner.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}

namespace ValdeRa.SufiBlazor.Components.Overlays
{
    /// <summary>
    /// The anchor, and below it the items while Open; a clicked item closes the menu through
    /// OpenChanged.
    /// </summary>
    public class SbMenu : ComponentBase
    {
        [Parameter] public bool Open { get; set; }
        [Parameter] public EventCallback<bool> OpenChanged { get; set; }
        [Parameter] public SbPlacement Placement { get; set; }
        [Parameter] public string? Class { get; set; }
        [Parameter] public RenderFragment? AnchorContent { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "sb-menu " + Class);
            builder.AddContent(2, AnchorContent);
            if (Open)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", $"sb-menu__list sb-menu__list--{Placement.ToString().ToLowerInvariant()}");
                builder.AddAttribute(5, "role", "menu");
                builder.OpenComponent<CascadingValue<SbMenu>>(6);
                builder.AddComponentParameter(7, "Value", this);
                builder.AddComponentParameter(8, "ChildContent", ChildContent);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        public Task CloseAsync() => OpenChanged.InvokeAsync(false);
    }

    public class SbMenuItem : ComponentBase
    {
        [CascadingParameter] private SbMenu? Menu { get; set; }
        [Parameter] public EventCallback OnClick { get; set; }
        [Parameter] public RenderFragment? Icon { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "sb-menu-item");
            builder.AddAttribute(3, "role", "menuitem");
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickAsync));
            builder.AddContent(5, Icon);
            builder.AddContent(6, ChildContent);
            builder.CloseElement();
        }

        private async Task ClickAsync()
        {
            await OnClick.InvokeAsync();
            if (Menu is not null)
            {
                await Menu.CloseAsync();
            }
        }
    }

    /// <summary>
    /// While Open: a backdrop and a panel with a title and a close button; both close it by
    /// raising OpenChanged(false).
    /// </summary>
    public class SbDrawer : ComponentBase
    {
        [Parameter] public bool Open { get; set; }
        [Parameter] public EventCallback<bool> OpenChanged { get; set; }
        [Parameter] public SbDrawerPlacement Placement { get; set; }
        [Parameter] public string? Title { get; set; }
        [Parameter] public string? Height { get; set; }
        [Parameter] public string? Class { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Open)
            {
                return;
            }
            var close = EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenChanged.InvokeAsync(false));
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "sb-drawer-backdrop");
            builder.AddAttribute(2, "onclick", close);
            builder.CloseElement();
            builder.OpenElement(3, "aside");
            builder.AddAttribute(4, "class", $"sb-drawer sb-drawer--{Placement.ToString().ToLowerInvariant()} {Class}");
            builder.AddAttribute(5, "style", Height is null ? null : "height: " + Height);
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "sb-drawer__header");
            builder.AddContent(8, Title);
            builder.OpenElement(9, "button");
            builder.AddAttribute(10, "type", "button");
            builder.AddAttribute(11, "class", "sb-drawer__close");
            builder.AddAttribute(12, "aria-label", "Close");
            builder.AddAttribute(13, "onclick", close);
            builder.AddContent(14, "×");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddContent(15, ChildContent);
            builder.CloseElement();
        }
    }
}

namespace ValdeRa.SufiBlazor.Components.Surfaces
{
    public class SbDivider : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
            => builder.AddMarkupContent(0, "<hr class=\"sb-divider\">");
    }
}

namespace ValdeRa.SufiBlazor.Components.Layout
{
    public class SbContainer : ComponentBase
    {
        [Parameter] public SbContainerMaxWidth MaxWidth { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"sb-container sb-container--{MaxWidth.ToString().ToLowerInvariant()}");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }
}

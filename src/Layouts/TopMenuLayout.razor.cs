/*
 * Renders a layout with a horizontal top bar holding the brand, the main navigation and the
 * toolbar components. The top bar is followed by an optional page header bar, a left drawer
 * listing the same menu, the main content column and an optional footer. Menu items, toolbar
 * items, page layout data, branding and options come from inherited members. Two private fields
 * hold the UI state: whether the drawer is open and which dropdown is expanded. The handlers
 * change them through EventCallbacks bound to this component, which re-renders afterwards so the
 * new state reaches the markup.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using ValdeRa.KomTheme.Blazor.Components;
using ValdeRa.KomTheme.Blazor.Components.Layout;
using ValdeRa.KomTheme.Blazor.Components.Navigation;
using ValdeRa.SufiAbp.UI.Blazor.Components;
using ValdeRa.SufiAbp.UI.Localization;
using ValdeRa.SufiAbp.UI.Blazor.LayoutHooks;
using ValdeRa.SufiAbp.UI.Navigation;
using ValdeRa.SufiBlazor.Components;
using ValdeRa.SufiBlazor.Components.Actions;
using ValdeRa.SufiBlazor.Components.Common;
using ValdeRa.SufiBlazor.Components.Navigation;
using ValdeRa.SufiBlazor.Components.Layout;
using ValdeRa.SufiBlazor.Components.Overlays;
using ValdeRa.SufiBlazor.Theming;
using ValdeRa.SufiAbp.UI.Toolbars;

namespace ValdeRa.KomTheme.Blazor.Layouts;

public class TopMenuLayout : KomLayoutBase
{
    [Inject]
    private IStringLocalizer<SufiAbpFrameworkResource> L { get; set; } = null!;

    /// <summary>
    /// Drawer visibility: the top bar's menu button flips it, and the drawer's OpenChanged report
    /// overwrites it, so both sources stay in agreement.
    /// </summary>
    private bool _mobileMenuOpen;
    /// <summary>
    /// Holds the Name of the expanded dropdown, or null when none is expanded. Because matching is
    /// by Name, items that share a Name expand together.
    /// </summary>
    private string? _openDropdown;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // SbThemeProvider receives CurrentTheme and Direction, and BuildLayout supplies its child
        // content.
        builder.OpenComponent<SbThemeProvider>(0);
        builder.AddComponentParameter(1, "Theme", CurrentTheme);
        builder.AddComponentParameter(2, "Direction", Direction);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildLayout);
        builder.CloseComponent();
    }

    /// <summary>
    /// BuildPageHeader (56-67) and BuildMobileMenu (68-78) write into this same builder. Their
    /// ranges therefore sit between the top bar (7-11) and main (79 onward), so keep new numbers
    /// increasing in call order.
    /// </summary>
    private void BuildLayout(RenderTreeBuilder builder)
    {
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "sb-stack sb-stack--column");
        builder.AddAttribute(6, "style", "min-height: 100vh;");

        builder.OpenComponent<KomTopBar>(7);
        builder.AddComponentParameter(8, "ShowMenuButton", true);
        builder.AddComponentParameter(9, "OnMenuClick", EventCallback.Factory.Create(this, ToggleMobileMenu));
        builder.AddComponentParameter(10, "ContentVersion", LayoutContentVersion);
        builder.AddAttribute(11, "Logo", (RenderFragment)BuildLogo);
        builder.AddAttribute(22, "CenterContent", (RenderFragment)BuildMainNavigation);
        builder.AddAttribute(51, "EndContent", (RenderFragment)BuildToolbar);
        builder.CloseComponent();

        BuildPageHeader(builder);
        BuildMobileMenu(builder);

        builder.AddMarkupContent(79, "\n\n        ");
        builder.OpenElement(80, "main");
        builder.AddAttribute(81, "class", "kom-content-wrapper");
        builder.AddAttribute(82, "style", "flex: 1;");
        builder.OpenComponent<SbContainer>(83);
        builder.AddComponentParameter(84, "MaxWidth", SbContainerMaxWidth.ExtraLarge);
        builder.AddAttribute(85, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();
        builder.CloseElement();

        // The column div closes here, so the footer and overlay host below are its siblings and
        // sit outside the min-height column.
        builder.CloseElement();

        // When present, the footer year is read from DateTime.Now on every render, using the clock
        // of wherever rendering runs.
        if (BlazorOptions.Value.ShowFooter)
        {
            builder.OpenElement(101, "footer");
            builder.AddAttribute(102, "class", "kom-footer kom-footer--top-menu");
            builder.AddMarkupContent(103, "\n            &copy; ");
            builder.AddContent(104, DateTime.Now.Year);
            builder.AddContent(105, " ");
            builder.AddContent(106, BrandingProvider.AppName);
            builder.AddMarkupContent(107, " — ");
            // The tagline is looked up by key. A missing resource makes IStringLocalizer return
            // the key text itself.
            builder.AddContent(108, L["PoweredWithLoveBy"].Value);
            builder.CloseElement();
        }

        builder.OpenComponent<SufiAbpOverlayHost>(109);
        builder.CloseComponent();
    }

    private void BuildLogo(RenderTreeBuilder builder)
    {
        builder.OpenElement(12, "a");
        builder.AddAttribute(13, "href", "/");
        builder.AddAttribute(14, "class", "kom-topbar-brand");
        // An empty LogoUrl gives a name-only brand. Otherwise the image comes first, with the app
        // name as its alt text.
        if (!string.IsNullOrEmpty(BrandingProvider.LogoUrl))
        {
            builder.OpenElement(15, "img");
            builder.AddAttribute(16, "src", BrandingProvider.LogoUrl);
            builder.AddAttribute(17, "alt", BrandingProvider.AppName);
            builder.AddAttribute(18, "class", "kom-topbar-brand__logo");
            builder.CloseElement();
        }
        builder.OpenElement(19, "span");
        builder.AddAttribute(20, "class", "kom-topbar-brand__name");
        builder.AddContent(21, BrandingProvider.AppName);
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildMainNavigation(RenderTreeBuilder builder)
    {
        builder.OpenElement(23, "nav");
        builder.AddAttribute(24, "class", "sb-stack sb-stack--row sb-stack--align-center");
        builder.AddAttribute(25, "style", "gap: var(--sb-space-1);");
        builder.AddAttribute(26, "aria-label", "Main navigation");

        // Each top-level item becomes either a dropdown, when it has children, or a plain link. No
        // keys are set, so diffing matches repeated frames by their position.
        foreach (var menuItem in MenuItems)
        {
            if (menuItem.Items.Any())
            {
                builder.OpenElement(27, "div");
                builder.AddAttribute(28, "style", "position: relative;");

                builder.OpenComponent<SbButton>(29);
                builder.AddComponentParameter(30, "Variant", SbButtonVariant.Ghost);
                builder.AddComponentParameter(31, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleDropdown(menuItem.Name)));
                builder.AddAttribute(32, "ChildContent", (RenderFragment)(buttonContent =>
                {
                    buttonContent.AddContent(33, menuItem.DisplayName);
                    buttonContent.AddMarkupContent(34, "\n                                    ");
                    buttonContent.OpenComponent<SbIcon>(35);
                    buttonContent.AddComponentParameter(36, "Name", "chevron-down");
                    buttonContent.AddComponentParameter(37, "Size", SbSize.Small);
                    buttonContent.CloseComponent();
                }));
                builder.CloseComponent();

                // Only the item whose Name equals _openDropdown renders its panel. With "Admin"
                // open, clicking "Admin" sets the field to null and hides the panel, while
                // clicking "Reports" switches the field to "Reports".
                if (_openDropdown == menuItem.Name)
                {
                    builder.OpenElement(38, "div");
                    // With top: 100% inside the position: relative wrapper, the panel sits
                    // directly under its button.
                    builder.AddAttribute(39, "style", "position: absolute; top: 100%; left: 0; z-index: var(--sb-z-dropdown); background: var(--sb-color-surface); border: 1px solid var(--sb-color-border); border-radius: var(--sb-radius-md); box-shadow: var(--sb-shadow-lg); min-width: 200px; padding: var(--sb-space-2);");
                    builder.OpenComponent<SbNavMenu>(40);
                    builder.AddAttribute(41, "ChildContent", (RenderFragment)(menuContent =>
                    {
                        foreach (var child in menuItem.Items)
                        {
                            menuContent.OpenComponent<SbNavItem>(42);
                            // A child without a Url links to "#" rather than leaving Href null.
                            menuContent.AddComponentParameter(43, "Href", child.Url ?? "#");
                            menuContent.AddComponentParameter(44, "Text", child.DisplayName);
                            menuContent.AddAttribute(45, "Icon", (RenderFragment)(iconContent =>
                            {
                                // With an empty Icon, the Icon fragment renders nothing.
                                if (!string.IsNullOrEmpty(child.Icon))
                                {
                                    iconContent.OpenComponent<SbIcon>(46);
                                    iconContent.AddComponentParameter(47, "Name", child.Icon);
                                    iconContent.CloseComponent();
                                }
                            }));
                            menuContent.CloseComponent();
                        }
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
            else
            {
                // Leaf items have no dropdown state. They link directly, with "#" standing in for
                // a null Url.
                builder.OpenComponent<SbNavItem>(48);
                builder.AddComponentParameter(49, "Href", menuItem.Url ?? "#");
                builder.AddComponentParameter(50, "Text", menuItem.DisplayName);
                builder.CloseComponent();
            }
        }

        builder.CloseElement();
    }

    private void BuildToolbar(RenderTreeBuilder builder)
    {
        // The wrapper div is omitted when there are no toolbar items. Otherwise DynamicComponent
        // creates each item's ComponentType with no parameters.
        if (ToolbarItems.Any())
        {
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "kom-topbar-toolbar");
            foreach (var toolbarItem in ToolbarItems)
            {
                builder.OpenComponent<DynamicComponent>(54);
                builder.AddComponentParameter(55, "Type", toolbarItem.ComponentType);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }

    private void BuildPageHeader(RenderTreeBuilder builder)
    {
        // The bar is skipped only when the title, the breadcrumb list and the toolbar content are
        // all absent. Breadcrumb items alone, with ShowBreadcrumbs off, still produce the bar with
        // an empty header section.
        if (string.IsNullOrEmpty(PageLayout.Title)
            && !PageLayout.BreadcrumbItems.Any()
            && PageLayout.ToolbarContent == null)
        {
            return;
        }

        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "kom-page-header-bar");

        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "kom-topbar-page-header");
        if (!string.IsNullOrEmpty(PageLayout.Title))
        {
            builder.OpenElement(60, "span");
            builder.AddAttribute(61, "class", "kom-topbar-page-title");
            builder.AddContent(62, PageLayout.Title);
            builder.CloseElement();
        }
        // SufiAbpBreadcrumbs is given only ShowHome=false. PageLayout.BreadcrumbItems here just
        // decides whether it appears.
        if (BlazorOptions.Value.ShowBreadcrumbs && PageLayout.BreadcrumbItems.Any())
        {
            builder.OpenComponent<SufiAbpBreadcrumbs>(63);
            builder.AddComponentParameter(64, "ShowHome", false);
            builder.CloseComponent();
        }
        builder.CloseElement();

        // The type pattern both null-checks and casts. A ToolbarContent that is not a
        // RenderFragment is not rendered.
        if (PageLayout.ToolbarContent is RenderFragment toolbarContent)
        {
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "kom-topbar-page-actions");
            builder.AddContent(67, toolbarContent);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void BuildMobileMenu(RenderTreeBuilder builder)
    {
        // The drawer is always in the tree, and _mobileMenuOpen decides whether it is shown.
        // OpenChanged writes back any change the drawer reports.
        builder.OpenComponent<SbDrawer>(68);
        builder.AddComponentParameter(69, "Open", _mobileMenuOpen);
        builder.AddComponentParameter(70, "OpenChanged", EventCallback.Factory.Create<bool>(this, OnMobileMenuChanged));
        builder.AddComponentParameter(71, "Placement", SbDrawerPlacement.Left);
        builder.AddComponentParameter(72, "Title", L["Menu"].Value);
        builder.AddAttribute(73, "ChildContent", (RenderFragment)(drawerContent =>
        {
            drawerContent.OpenComponent<SbNavMenu>(74);
            drawerContent.AddAttribute(75, "ChildContent", (RenderFragment)(menuContent =>
            {
                foreach (var menuItem in MenuItems)
                {
                    // Unlike the top bar, the drawer delegates each item to MenuItemRenderer and
                    // passes IsCollapsed as GroupStartsCollapsed.
                    menuContent.OpenComponent<MenuItemRenderer>(76);
                    menuContent.AddComponentParameter(77, "MenuItem", menuItem);
                    menuContent.AddComponentParameter(78, "GroupStartsCollapsed", menuItem.IsCollapsed);
                    menuContent.CloseComponent();
                }
            }));
            drawerContent.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        // The container content keeps a fixed order: page alert, "Body.First" hook, page toolbar,
        // the routed Body, "Body.Last" hook, then SufiAbpDynamicLayoutComponent.
        builder.OpenComponent<SufiAbpPageAlert>(86);
        builder.CloseComponent();
        builder.AddMarkupContent(87, "\n                ");
        builder.OpenComponent<SufiAbpLayoutHook>(88);
        builder.AddComponentParameter(89, "Name", "Body.First");
        builder.CloseComponent();
        builder.AddMarkupContent(90, "\n                \n                ");
        builder.OpenComponent<SufiAbpPageToolbar>(91);
        builder.CloseComponent();
        builder.AddMarkupContent(92, "\n                \n                ");
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "kom-content-body");
        builder.AddContent(95, Body);
        builder.CloseElement();
        builder.AddMarkupContent(96, "\n                \n                ");
        builder.OpenComponent<SufiAbpLayoutHook>(97);
        builder.AddComponentParameter(98, "Name", "Body.Last");
        builder.CloseComponent();
        builder.AddMarkupContent(99, "\n                ");
        builder.OpenComponent<SufiAbpDynamicLayoutComponent>(100);
        builder.CloseComponent();
    }

    private void ToggleMobileMenu()
    {
        // Called from the top bar button. The re-render after the callback hands the new value to
        // SbDrawer.
        _mobileMenuOpen = !_mobileMenuOpen;
    }

    private void OnMobileMenuChanged(bool open)
    {
        // Takes the drawer's own state, so a close from inside the drawer is not undone by a stale
        // field on the next render.
        _mobileMenuOpen = open;
    }

    private void ToggleDropdown(string name)
    {
        // Clicking the expanded item collapses it, and any other Name replaces it.
        _openDropdown = _openDropdown == name ? null : name;
    }
}

/*
 * Builds the side-menu page layout: a theme provider wraps an app shell whose top bar, sidebar and
 * content slots are filled from branding, page-layout, option, toolbar and menu data supplied by
 * KomLayoutBase, followed by an optional footer and an overlay host. Two private flags hold
 * sidebar state between renders. The shell reports collapse changes back through a callback that
 * stores them, and the top bar's menu button flips the narrow-screen flag, which adds a class to
 * the shell. Each render reads the current values of these sources, so changes to them show up the
 * next time the layout renders.
 */
using System;
using System.Linq;
using ValdeRa.SufiBlazor.Theming;
using Microsoft.AspNetCore.Components;
using ValdeRa.SufiAbp.UI.Blazor.Components;
using ValdeRa.SufiAbp.UI.Blazor.LayoutHooks;
using ValdeRa.KomTheme.Blazor.Components.Layout;
using ValdeRa.KomTheme.Blazor.Components.Navigation;

namespace ValdeRa.KomTheme.Blazor.Layouts;

public class SideMenuLayout : KomLayoutBase
{
    /// <summary>
    /// Mirrors the shell's collapsed state; it is false by default, so the first render passes an
    /// expanded sidebar, and only OnSidebarCollapsedChanged writes it.
    /// </summary>
    private bool _sidebarCollapsed;
    /// <summary>
    /// False by default, so the first render adds no open class to the shell; only
    /// ToggleMobileSidebar changes it.
    /// </summary>
    private bool _mobileSidebarOpen;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // CurrentTheme and Direction come from the base class, and because the footer and overlay
        // host are also inside the provider, everything this layout renders shares the same theme
        // and direction.
        __builder.OpenComponent<SufiBlazor.Theming.SbThemeProvider>(0);
        __builder.AddComponentParameter(1, "Theme", CurrentTheme);
        __builder.AddComponentParameter(2, "Direction", Direction);
        __builder.AddAttribute(3, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<KomAppShell>(4);
            // This value and the SidebarCollapsedChanged callback form a pair: the shell's own
            // toggle writes back through the callback, and the stored value is what the shell
            // receives on every later render.
            __builder2.AddComponentParameter(5, "SidebarCollapsed", _sidebarCollapsed);
            // On a narrow screen the sidebar shows only while the menu button has opened it.
            __builder2.AddComponentParameter(31, "Class", _mobileSidebarOpen ? "kom-app-shell--mobile-sidebar-open" : null);
            __builder2.AddComponentParameter(6, "SidebarCollapsedChanged", EventCallback.Factory.Create<bool>(this, OnSidebarCollapsedChanged));
            __builder2.AddAttribute(7, "TopBar", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<KomTopBar>(8);
                __builder3.AddComponentParameter(9, "ShowMenuButton", true);
                // Flips _mobileSidebarOpen, which opens and closes the sidebar on a narrow screen.
                __builder3.AddComponentParameter(10, "OnMenuClick", EventCallback.Factory.Create(this, ToggleMobileSidebar));
                __builder3.AddComponentParameter(11, "ContentVersion", LayoutContentVersion);
                __builder3.AddComponentParameter(12, "RenderPageToolbar", true);
                __builder3.AddAttribute(13, "Logo", (RenderFragment)(__builder4 =>
                {
                    __builder4.OpenElement(0, "a");
                    __builder4.AddAttribute(1, "href", "/");
                    __builder4.AddAttribute(2, "class", "kom-topbar-brand");
                    // The image is emitted only when a logo URL is set, while the name span
                    // follows either way, so the app name shows with or without a logo and the
                    // image's alt text repeats it.
                    if (!string.IsNullOrEmpty(BrandingProvider.LogoUrl))
                    {
                        __builder4.OpenElement(3, "img");
                        __builder4.AddAttribute(4, "src", BrandingProvider.LogoUrl);
                        __builder4.AddAttribute(5, "alt", BrandingProvider.AppName);
                        __builder4.AddAttribute(6, "class", "kom-topbar-brand__logo");
                        __builder4.CloseElement();
                    }
                    __builder4.OpenElement(7, "span");
                    __builder4.AddAttribute(8, "class", "kom-topbar-brand__name");
                    __builder4.AddContent(9, BrandingProvider.AppName);
                    __builder4.CloseElement();
                    __builder4.CloseElement();
                }));
                __builder3.AddAttribute(14, "CenterContent", (RenderFragment)(__builder4 =>
                {
                    __builder4.OpenElement(0, "div");
                    __builder4.AddAttribute(1, "class", "kom-topbar-page-header");
                    // A null or empty title skips the span, leaving the header div empty unless
                    // breadcrumbs render.
                    if (!string.IsNullOrEmpty(PageLayout.Title))
                    {
                        __builder4.OpenElement(2, "span");
                        __builder4.AddAttribute(3, "class", "kom-topbar-page-title");
                        __builder4.AddContent(4, PageLayout.Title);
                        __builder4.CloseElement();
                    }
                    // Breadcrumbs need both the option switched on and at least one item; with the
                    // option on but no items, nothing is rendered here.
                    if (BlazorOptions.Value.ShowBreadcrumbs && PageLayout.BreadcrumbItems.Any())
                    {
                        __builder4.OpenComponent<SufiAbpBreadcrumbs>(5);
                        __builder4.AddComponentParameter(6, "ShowHome", false);
                        __builder4.CloseComponent();
                    }
                    __builder4.CloseElement();
                }));
                __builder3.AddAttribute(15, "EndContent", (RenderFragment)(__builder4 =>
                {
                    // With no toolbar items the wrapper div is left out entirely rather than
                    // rendered empty.
                    if (ToolbarItems.Any())
                    {
                        __builder4.OpenElement(0, "div");
                        __builder4.AddAttribute(1, "class", "kom-topbar-toolbar");
                        foreach (var item in ToolbarItems)
                        {
                            // Each toolbar item is rendered from its component type alone, and no
                            // parameters are passed to it.
                            __builder4.OpenComponent<Microsoft.AspNetCore.Components.DynamicComponent>(2);
                            __builder4.AddComponentParameter(3, "Type", item.ComponentType);
                            __builder4.CloseComponent();
                        }
                        __builder4.CloseElement();
                    }
                }));
                __builder3.CloseComponent();
            }));
            __builder2.AddAttribute(16, "Sidebar", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<KomSidebar>(17);
                // Whether the sidebar can be collapsed comes straight from the ShowSidebarToggle
                // option.
                __builder3.AddComponentParameter(18, "Collapsible", BlazorOptions.Value.ShowSidebarToggle);
                __builder3.AddAttribute(19, "Header", (RenderFragment)(__builder4 =>
                {
                    __builder4.OpenElement(0, "a");
                    __builder4.AddAttribute(1, "href", "/");
                    __builder4.AddAttribute(2, "class", "sb-stack sb-stack--row sb-stack--align-center");
                    __builder4.AddAttribute(3, "style", "gap: var(--sb-space-2); text-decoration: none;");
                    if (!string.IsNullOrEmpty(BrandingProvider.LogoUrl))
                    {
                        __builder4.OpenElement(4, "img");
                        __builder4.AddAttribute(5, "src", BrandingProvider.LogoUrl);
                        __builder4.AddAttribute(6, "alt", BrandingProvider.AppName);
                        __builder4.AddAttribute(7, "style", "height: 28px;");
                        __builder4.CloseElement();
                    }
                    __builder4.OpenElement(8, "span");
                    __builder4.AddAttribute(9, "style", "font-weight: var(--sb-font-weight-semibold); color: var(--sb-color-text);");
                    __builder4.AddContent(10, BrandingProvider.AppName);
                    __builder4.CloseElement();
                    __builder4.CloseElement();
                }));
                __builder3.AddAttribute(20, "ChildContent", (RenderFragment)(__builder4 =>
                {
                    __builder4.OpenComponent<SufiBlazor.Components.Navigation.SbNavMenu>(0);
                    __builder4.AddAttribute(1, "ChildContent", (RenderFragment)(__builder5 =>
                    {
                        foreach (var item in MenuItems)
                        {
                            __builder5.OpenComponent<MenuItemRenderer>(2);
                            __builder5.AddComponentParameter(3, "MenuItem", item);
                            // An item marked collapsed starts collapsed.
                            __builder5.AddComponentParameter(4, "GroupStartsCollapsed", item.IsCollapsed);
                            // Keying by Name lets the diff match each renderer to its menu item
                            // when the list changes, so a group's state stays with its item;
                            // Blazor throws when two siblings share a key, so item names must be
                            // unique at this level.
                            __builder5.SetKey(item.Name);
                            __builder5.CloseComponent();
                        }
                    }));
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
            }));
            __builder2.AddAttribute(21, "ChildContent", (RenderFragment)(__builder3 =>
            {
                // The wrapper renders steps A to F in order, so moving a block changes where it
                // appears on the page relative to the body.
                __builder3.OpenElement(0, "div");
                __builder3.AddAttribute(1, "class", "kom-content-wrapper");
                // A. Global page alerts.
                __builder3.OpenComponent<SufiAbpPageAlert>(3);
                __builder3.CloseComponent();
                // B. Body.First layout hook (host slot).
                __builder3.AddMarkupContent(4, "\n                ");
                __builder3.OpenComponent<SufiAbpLayoutHook>(5);
                __builder3.AddComponentParameter(6, "Name", "Body.First");
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(7, "\n                \n                ");
                // C. Contributor toolbar. Sits between Body.First and the page
                //    content so toolbar buttons are immediately visible as
                //    page chrome.
                __builder3.OpenComponent<SufiAbpPageToolbar>(8);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(9, "\n                \n                ");
                // D. Page body.
                __builder3.OpenElement(10, "div");
                __builder3.AddAttribute(11, "class", "kom-content-body");
                __builder3.AddContent(12, Body);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(13, "\n                \n                ");
                // E. Body.Last layout hook (host slot).
                __builder3.OpenComponent<SufiAbpLayoutHook>(14);
                __builder3.AddComponentParameter(15, "Name", "Body.Last");
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(16, "\n                ");
                // F. Per-page dynamic layout component.
                __builder3.OpenComponent<SufiAbpDynamicLayoutComponent>(17);
                __builder3.CloseComponent();
                __builder3.CloseElement();
            }));
            __builder2.CloseComponent();
            // The footer is a sibling that follows the app shell, outside the content wrapper, and
            // is rendered only when ShowFooter is set.
            if (BlazorOptions.Value.ShowFooter)
            {
                __builder2.OpenElement(22, "footer");
                __builder2.AddAttribute(23, "class", "kom-footer kom-footer--side-menu");
                __builder2.AddMarkupContent(24, "\n            &copy; ");
                // The year is read from the local clock of the process doing the render and is
                // taken afresh on each render.
                __builder2.AddContent(25, DateTime.Now.Year);
                __builder2.AddContent(26, " ");
                __builder2.AddContent(27, BrandingProvider.AppName);
                __builder2.AddMarkupContent(28, " — ");
                // L looks up the localized text for this key, so what is shown follows the current
                // UI culture's resources.
                __builder2.AddContent(29, L["PoweredWithLoveBy"]);
                __builder2.CloseElement();
            }
            // Overlay host: required for <SufiAbpPopover /> to render.
            __builder2.OpenComponent<SufiAbpOverlayHost>(30);
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Storing the reported value matters: otherwise the next render would pass the old value back
    /// to the shell and undo its toggle.
    /// </summary>
    private void OnSidebarCollapsedChanged(bool collapsed)
    {
        _sidebarCollapsed = collapsed;
    }

    private void ToggleMobileSidebar()
    {
        // Each menu click flips the flag, and the shell's open class follows it on the next
        // render, so two clicks bring back the starting state.
        _mobileSidebarOpen = !_mobileSidebarOpen;
    }
}

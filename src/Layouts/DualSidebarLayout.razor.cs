/*
 * Renders the application frame for a two-part sidebar layout: a narrow rail of top-level menu
 * items and a panel beside it that lists the children of the selected item. The layout switches
 * between desktop and mobile markup based on a breakpoint flag that browser script reports through
 * OnViewportBreakpointChanged. The selected rail item follows the current URL on start and after
 * each navigation, and a rail click can also change it. A pinned state for the sidebar is read
 * from local storage after the first render and written back whenever the user changes it.
 * After-render code sets up the viewport script once and retries until it succeeds, and
 * DisposeAsync tears down the script listener, the object reference and the navigation
 * subscription together.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using ValdeRa.KomTheme.Blazor.Components.Layout;
using ValdeRa.KomTheme.Blazor.Components.Navigation;
using ValdeRa.KomTheme.Blazor.Components.User;
using ValdeRa.KomTheme.Blazor.Layouts;
using ValdeRa.SufiAbp.UI.Blazor.Components;
using ValdeRa.SufiAbp.UI.Blazor.LayoutHooks;
using ValdeRa.SufiAbp.UI.Browser;
using ValdeRa.SufiAbp.UI.Navigation;
using ValdeRa.SufiBlazor.Components;
using ValdeRa.SufiBlazor.Components.Actions;
using ValdeRa.SufiBlazor.Components.Common;
using ValdeRa.SufiBlazor.Components.Navigation;
using ValdeRa.SufiBlazor.Components.Overlays;
using ValdeRa.SufiBlazor.Theming;

namespace ValdeRa.KomTheme.Blazor.Layouts;

/// <summary>
/// Implements IAsyncDisposable as well as the base Dispose, so teardown that needs JS interop can
/// be awaited before the synchronous cleanup runs.
/// </summary>
public class DualSidebarLayout : KomLayoutBase, IAsyncDisposable
{
    /// <summary>
    /// The value is written as bool.ToString(), so it reads "True" or "False", and it is read back
    /// with bool.TryParse.
    /// </summary>
    private const string SidebarPinnedStorageKey = "sabp-kom-sidebar-pinned";
    /// <summary>
    /// Pixel width handed to the viewport script as the mobile threshold; the comparison against
    /// the real viewport happens in script, not here.
    /// </summary>
    private const int MobileBreakpointPx = 768;

    /// <summary>
    /// Stays false until OnAfterRenderAsync reads the stored value, so the first render always
    /// shows the unpinned sidebar.
    /// </summary>
    private bool _sidebarPinned = false;
    /// <summary>
    /// Starts false, so the first render always uses the desktop markup until the viewport script
    /// reports otherwise.
    /// </summary>
    private bool _isMobile;
    private bool _mobileSidebarOpen;
    private bool _mobileActionsDrawerOpen;
    /// <summary>
    /// One-shot flags: each stays false until its after-render step succeeds, which makes later
    /// renders retry that step.
    /// </summary>
    private bool _viewportInitialized;
    private bool _pinRestored;
    /// <summary>
    /// Top-level item whose children fill the expand panel; when it is null or has no children, the
    /// panel shows the whole menu instead.
    /// </summary>
    private ApplicationMenuItem? _selectedMenuItem;
    private DotNetObjectReference<DualSidebarLayout>? _dotNetRef;
    /// <summary>
    /// Unique per layout instance ("N" format gives 32 hex digits with no dashes), so disposing
    /// this layout can name only its own listener to the script.
    /// </summary>
    private string _viewportListenerId = Guid.NewGuid().ToString("N");
    [Inject] private ILocalStorageService LocalStorage { get; set; } = default!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = default!;

    /// <summary>
    /// Called from browser script through the object reference passed at init. Repeated reports of
    /// the same state are ignored so they cause no render. Leaving mobile closes the mobile
    /// sidebar, so it is not left open if the viewport becomes mobile again. InvokeAsync is used
    /// because the call comes from interop, not from the renderer's own event dispatch.
    /// </summary>
    [JSInvokable]
    public void OnViewportBreakpointChanged(bool isMobile)
    {
        if (_isMobile == isMobile)
        {
            return;
        }

        _isMobile = isMobile;
        if (!_isMobile)
        {
            _mobileSidebarOpen = false;
        }

        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Picks the first selection before the first render, then keeps it in step with navigation
    /// through the LocationChanged handler.
    /// </summary>
    protected override Task OnInitializedLayoutAsync()
    {
        SyncSelectedMenuItemFromUrl();
        // Fallback when the URL matches no item: the first top-level item that has children. If no
        // item has children, the selection stays null.
        _selectedMenuItem ??= MenuItems.FirstOrDefault(m => m.Items.Any());
        // Removed again in Dispose; DisposeAsync calls Dispose, so the handler does not outlive
        // the layout.
        NavigationManager.LocationChanged += CloseMobileSidebarOnNavigate;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Runs on every navigation, including links clicked inside the mobile sidebar, so the sidebar
    /// closes and the rail selection moves to the new page's section.
    /// </summary>
    private void CloseMobileSidebarOnNavigate(object? sender, LocationChangedEventArgs e)
    {
        _mobileSidebarOpen = false;
        SyncSelectedMenuItemFromUrl();
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Only overwrites on a match, so a URL that belongs to no menu item keeps whatever was
    /// selected before, including a manual rail choice.
    /// </summary>
    private void SyncSelectedMenuItemFromUrl()
    {
        var match = GetTopLevelMenuItemForCurrentUrl();
        if (match is not null)
        {
            _selectedMenuItem = match;
        }
    }

    /// <summary>
    /// Returns the first top-level item, in MenuItems order, whose own URL or any descendant's URL
    /// matches; an empty path matches nothing.
    /// </summary>
    private ApplicationMenuItem? GetTopLevelMenuItemForCurrentUrl()
    {
        var currentPath = GetCurrentPath();
        if (string.IsNullOrEmpty(currentPath))
            return null;

        foreach (var menuItem in MenuItems)
        {
            if (MenuItemOrDescendantMatchesPath(menuItem, currentPath))
                return menuItem;
        }

        return null;
    }

    /// <summary>
    /// Depth-first walk: the item's own URL is tried before its children, and the first hit
    /// anywhere in the subtree returns true.
    /// </summary>
    private static bool MenuItemOrDescendantMatchesPath(ApplicationMenuItem item, string currentPath)
    {
        if (PathMatches(currentPath, item.Url))
            return true;

        foreach (var child in item.Items)
        {
            if (MenuItemOrDescendantMatchesPath(child, currentPath))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Case-insensitive match of a menu URL against the path, either exactly or as a prefix ending
    /// on a segment boundary. Example: itemUrl "admin/users" becomes "/admin/users" (length 12);
    /// "/admin/users/5" matches because index 12 holds '/', while "/admin/usersettings" fails
    /// because index 12 holds 's'. An item URL of "/" only matches the path "/" itself, since "/x"
    /// has 'x' at index 1.
    /// </summary>
    private static bool PathMatches(string currentPath, string? itemUrl)
    {
        if (string.IsNullOrEmpty(itemUrl))
            return false;

        // Menu URLs may be given without a leading slash, while Uri.AbsolutePath always starts
        // with one.
        var normalized = itemUrl.StartsWith("/", StringComparison.Ordinal) ? itemUrl : "/" + itemUrl;

        if (currentPath.Equals(normalized, StringComparison.OrdinalIgnoreCase))
            return true;

        if (!currentPath.StartsWith(normalized, StringComparison.OrdinalIgnoreCase))
            return false;

        // When the prefix check passes, the next character must be '/', so a menu URL cannot claim
        // a longer, unrelated segment.
        return normalized.Length == currentPath.Length
               || currentPath[normalized.Length] == '/';
    }

    /// <summary>
    /// AbsolutePath leaves out the query string and fragment, so "/orders?page=2" compares as
    /// "/orders". If the URI cannot be parsed, the empty result makes every match fail.
    /// </summary>
    private string GetCurrentPath()
    {
        try
        {
            return new Uri(NavigationManager.Uri).AbsolutePath;
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Unsubscribes before the base cleanup; it is also reached through DisposeAsync's finally
    /// block.
    /// </summary>
    public override void Dispose()
    {
        NavigationManager.LocationChanged -= CloseMobileSidebarOnNavigate;
        base.Dispose();
    }

    /// <summary>
    /// Both steps use JS interop, which is only available after rendering, so they live here rather
    /// than in initialization.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (!_pinRestored)
        {
            try
            {
                // If this read throws, _pinRestored stays false and the read is tried again after
                // the next render.
                var val = await LocalStorage.GetItemAsync(SidebarPinnedStorageKey);
                if (!string.IsNullOrEmpty(val) && bool.TryParse(val, out var pinned))
                {
                    // Re-renders only when the stored value differs from the current state, which
                    // avoids an extra render in the common unpinned case.
                    if (_sidebarPinned != pinned)
                    {
                        _sidebarPinned = pinned;
                        StateHasChanged();
                    }
                }

                _pinRestored = true;
            }
            catch
            {
                // ignored
            }
        }

        // Runs until one call succeeds; after that the script reports changes through
        // OnViewportBreakpointChanged.
        if (!_viewportInitialized)
        {
            try
            {
                // The DotNetObjectReference is created once and reused by retries; DisposeAsync
                // disposes it.
                _dotNetRef ??= DotNetObjectReference.Create(this);
                // Passes the breakpoint, the object reference through which the script can reach
                // OnViewportBreakpointChanged, and the listener id that DisposeAsync later hands
                // back; the returned bool is the initial mobile state.
                var mobile = await JSRuntime.InvokeAsync<bool>("KomThemeViewportInit", _dotNetRef, MobileBreakpointPx, _viewportListenerId);
                _viewportInitialized = true;
                _isMobile = mobile;
                // The re-render calls OnAfterRenderAsync again, but both flags are set by then, so
                // neither step repeats.
                StateHasChanged();
            }
            catch (JSDisconnectedException)
            {
                // Schedules a render without waiting, and the after-render pass that follows tries
                // the init again.
                _ = InvokeAsync(StateHasChanged);
            }
            catch (Exception)
            {
                // Any other failure waits 150 ms before scheduling the render, so each retry is
                // spaced out instead of running back to back.
                await Task.Delay(150);
                _ = InvokeAsync(StateHasChanged);
            }
        }
    }

    /// <summary>
    /// The script dispose call is made only if init succeeded, because otherwise the script has no
    /// listener under this id. Interop errors raised during shutdown are swallowed, and the finally
    /// block still releases the object reference and the navigation subscription.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        try
        {
            if (_viewportInitialized && _viewportListenerId is not null)
            {
                await JSRuntime.InvokeVoidAsync("KomThemeViewportDispose", _viewportListenerId);
            }
        }
        catch (ObjectDisposedException)
        {
            // During app restart or tab close, JS interop can already be torn down.
        }
        catch (JSDisconnectedException)
        {
        }
        catch (InvalidOperationException)
        {
        }
        finally
        {
            _dotNetRef?.Dispose();
            // The renderer calls only DisposeAsync on a component that has it, so the
            // LocationChanged subscription ends here too.
            Dispose();
        }
    }

    /// <summary>
    /// Bound to the sidebar's PinnedChanged callback: updates local state, writes it to storage,
    /// and then renders.
    /// </summary>
    private async Task OnSidebarPinnedChanged(bool pinned)
    {
        _sidebarPinned = pinned;

        await PersistSidebarPinnedAsync(pinned);
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Used by both the bottom menu's open button and the backdrop; the backdrop only exists while
    /// the sidebar is open, so clicking it always closes the sidebar.
    /// </summary>
    private void ToggleMobileSidebar()
    {
        _mobileSidebarOpen = !_mobileSidebarOpen;
    }

    /// <summary>
    /// Only ever sets true; the drawer closes by reporting false through its OpenChanged callback.
    /// </summary>
    private void OpenMobileActionsDrawer()
    {
        _mobileActionsDrawerOpen = true;
    }

    /// <summary>
    /// Bound to the pin button in the expand panel header; it flips the flag and then persists it
    /// the same way OnSidebarPinnedChanged does.
    /// </summary>
    private async Task ToggleSidebarPin()
    {
        _sidebarPinned = !_sidebarPinned;

        await PersistSidebarPinnedAsync(_sidebarPinned);
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Storage failures are ignored, so the new pin state still applies for this session but may
    /// not survive a reload.
    /// </summary>
    private async Task PersistSidebarPinnedAsync(bool pinned)
    {
        try
        {
            await LocalStorage.SetItemAsync(SidebarPinnedStorageKey, pinned.ToString());
        }
        catch
        {
        }
    }

    /// <summary>
    /// Bound to each rail button. A manual choice holds until a navigation to a URL that matches a
    /// menu item replaces it.
    /// </summary>
    private void SelectMenuItem(ApplicationMenuItem menuItem)
    {
        _selectedMenuItem = menuItem;
        StateHasChanged();
    }

    /// <summary>
    /// Compares by Name rather than by reference, so items with equal names show as selected
    /// together.
    /// </summary>
    private bool IsMenuItemSelected(ApplicationMenuItem menuItem)
    {
        return _selectedMenuItem?.Name == menuItem.Name;
    }

    /// <summary>
    /// A property, so each read builds a new fragment around the current BrandingProvider.
    /// </summary>
    private RenderFragment _mobileLogoFragment => builder =>
    {
        builder.OpenComponent<MobileTopBarLogo>(0);
        builder.AddAttribute(1, "BrandingProvider", BrandingProvider);
        builder.AddAttribute(2, "ShowAppName", true);
        builder.CloseComponent();
    };

    /// <summary>
    /// Nesting order is theme provider, then app shell with TopBar, DualSidebar and ChildContent
    /// slots; after the shell come the mobile-only bottom menu and actions drawer, and last the
    /// overlay host. Sequence numbers are fixed constants that the renderer uses to diff branches,
    /// so each call site needs its own number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<SbThemeProvider>(0);
        __builder.AddComponentParameter(1, "Theme", CurrentTheme);
        __builder.AddComponentParameter(2, "Direction", Direction);
        __builder.AddAttribute(3, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<KomAppShell>(4);
            __builder2.AddComponentParameter(5, "Variant", KomAppShellVariant.DualSidebar);
            __builder2.AddAttribute(6, "TopBar", (RenderFragment)(__builder3 =>
            {
                // Mobile replaces the desktop top bar entirely; the page title and breadcrumbs
                // move into the content area.
                if (_isMobile)
                {
                    __builder3.OpenComponent<MobileHeader>(7);
                    __builder3.AddComponentParameter(8, "Logo", _mobileLogoFragment);
                    // The page-actions button appears only when the page supplies toolbar content,
                    // which is the same condition that renders the actions drawer further down.
                    __builder3.AddComponentParameter(9, "ShowPageActionsButton", PageLayout.ToolbarContent != null);
                    __builder3.AddComponentParameter(10, "PageActionsLabel", L["PageActions"].Value);
                    __builder3.AddComponentParameter(11, "OnPageActionsClick", EventCallback.Factory.Create(this, OpenMobileActionsDrawer));
                    __builder3.CloseComponent();
                }
                else
                {
                    __builder3.OpenComponent<KomTopBar>(12);
                    __builder3.AddComponentParameter(13, "ShowMenuButton", false);
                    __builder3.AddComponentParameter(14, "ContentVersion", LayoutContentVersion);
                    // On desktop the page toolbar goes through the top bar; on mobile it reaches
                    // the user through the bottom drawer instead.
                    __builder3.AddComponentParameter(15, "RenderPageToolbar", true);
                    __builder3.AddAttribute(16, "StartContent", (RenderFragment)(__builder4 =>
                    {
                        __builder4.OpenElement(17, "div");
                        __builder4.AddAttribute(18, "class", "kom-topbar-page-info");

                        if (!string.IsNullOrEmpty(PageLayout.Title))
                        {
                            __builder4.OpenElement(19, "h1");
                            __builder4.AddAttribute(20, "class", "kom-topbar-page-title");
                            __builder4.AddContent(21, PageLayout.Title);
                            __builder4.CloseElement();
                        }

                        // Breadcrumbs need both the option switched on and at least one breadcrumb
                        // item, so an empty trail renders nothing.
                        if (BlazorOptions.Value.ShowBreadcrumbs && PageLayout.BreadcrumbItems.Any())
                        {
                            __builder4.OpenComponent<SufiAbpBreadcrumbs>(22);
                            __builder4.AddComponentParameter(23, "ShowHome", false);
                            __builder4.CloseComponent();
                        }

                        __builder4.CloseElement();
                    }));
                    __builder3.CloseComponent();
                }
            }));

            __builder2.AddAttribute(24, "DualSidebar", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<KomDualSidebar>(25);
                __builder3.AddComponentParameter(26, "ExpandOnHover", BlazorOptions.Value.ExpandOnHover);
                __builder3.AddComponentParameter(27, "Pinned", _sidebarPinned);
                __builder3.AddComponentParameter(28, "PinnedChanged", EventCallback.Factory.Create<bool>(this, OnSidebarPinnedChanged));
                // The sidebar overlay is open only on mobile; on desktop this stays false whatever
                // _mobileSidebarOpen holds.
                __builder3.AddComponentParameter(29, "Open", _isMobile && _mobileSidebarOpen);

                __builder3.AddAttribute(30, "IconRail", (RenderFragment)(__builder4 =>
                {
                    __builder4.OpenComponent<KomIconRail>(31);
                    __builder4.AddComponentParameter(32, "Dark", BlazorOptions.Value.IconRailDarkMode);

                    // Header slot - logo
                    __builder4.AddAttribute(33, "Header", (RenderFragment)(__builder5 =>
                    {
                        __builder5.OpenElement(34, "a");
                        __builder5.AddAttribute(35, "href", "/");
                        __builder5.AddAttribute(36, "class", "kom-icon-rail__logo");

                        // Without a logo URL, the rail shows a large "grid" icon as the home link.
                        if (!string.IsNullOrEmpty(BrandingProvider.LogoUrl))
                        {
                            __builder5.OpenElement(37, "img");
                            __builder5.AddAttribute(38, "src", BrandingProvider.LogoUrl);
                            __builder5.AddAttribute(39, "alt", BrandingProvider.AppName);
                            __builder5.AddAttribute(40, "style", "height: 32px; width: 32px; object-fit: contain;");
                            __builder5.CloseElement();
                        }
                        else
                        {
                            __builder5.OpenComponent<SbIcon>(41);
                            __builder5.AddComponentParameter(42, "Name", "grid");
                            __builder5.AddComponentParameter(43, "Size", SbSize.Large);
                            __builder5.CloseComponent();
                        }

                        __builder5.CloseElement();
                    }));

                    // ChildContent - menu items
                    __builder4.AddAttribute(44, "ChildContent", (RenderFragment)(__builder5 =>
                    {
                        // One rail button per top-level item; each click handler captures its own
                        // loop item, so a click selects that item.
                        foreach (var menuItem in MenuItems)
                        {
                            __builder5.OpenComponent<IconRailNavItem>(45);
                            __builder5.AddComponentParameter(46, "MenuItem", menuItem);
                            __builder5.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create(this, () => SelectMenuItem(menuItem)));
                            __builder5.AddComponentParameter(48, "IsSelected", IsMenuItemSelected(menuItem));
                            __builder5.CloseComponent();
                        }
                    }));

                    // Footer slot - toolbar and avatar
                    __builder4.AddAttribute(49, "Footer", (RenderFragment)(__builder5 =>
                    {
                        // The toolbar wrapper is left out when there are no toolbar items, but the
                        // user avatar always renders.
                        if (ToolbarItems.Any())
                        {
                            __builder5.OpenElement(50, "div");
                            __builder5.AddAttribute(51, "class", "kom-icon-rail__toolbar");
                            foreach (var item in ToolbarItems)
                            {
                                // Each toolbar item is rendered by its component type alone; no
                                // parameters are passed.
                                __builder5.OpenComponent<DynamicComponent>(52);
                                __builder5.AddComponentParameter(53, "Type", item.ComponentType);
                                __builder5.CloseComponent();
                            }

                            __builder5.CloseElement();
                        }

                        __builder5.OpenComponent<SidebarUserAvatar>(54);
                        __builder5.CloseComponent();
                    }));

                    __builder4.CloseComponent();
                }));

                // ExpandPanel slot
                __builder3.AddAttribute(55, "ExpandPanel", (RenderFragment)(__builder4 =>
                {
                    __builder4.OpenComponent<KomExpandPanel>(56);

                    __builder4.AddAttribute(57, "Header", (RenderFragment)(__builder5 =>
                    {
                        __builder5.OpenElement(58, "div");
                        __builder5.AddAttribute(59, "class", "kom-expand-panel__header-content");

                        __builder5.OpenElement(60, "span");
                        __builder5.AddAttribute(61, "class", "kom-expand-panel__title");
                        __builder5.AddContent(62, BrandingProvider.AppName);
                        __builder5.CloseElement();

                        __builder5.AddMarkupContent(63, "\n                                ");

                        __builder5.OpenComponent<SbButton>(64);
                        __builder5.AddComponentParameter(65, "Variant", SbButtonVariant.Ghost);
                        __builder5.AddComponentParameter(66, "Size", SbSize.Small);
                        __builder5.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ToggleSidebarPin));
                        // Tooltip and icon both follow _sidebarPinned, so they always show the
                        // action the next click will take.
                        __builder5.AddComponentParameter(68, "title", _sidebarPinned ? "Unpin sidebar" : "Pin sidebar");
                        __builder5.AddAttribute(69, "ChildContent", (RenderFragment)(__builder6 =>
                        {
                            __builder6.OpenComponent<SbIcon>(70);
                            __builder6.AddComponentParameter(71, "Name", _sidebarPinned ? "unpin" : "thumbtack");
                            __builder6.AddComponentParameter(72, "Size", SbSize.Small);
                            __builder6.CloseComponent();
                        }));
                        __builder5.CloseComponent();

                        __builder5.CloseElement();
                    }));

                    __builder4.AddAttribute(73, "ChildContent", (RenderFragment)(__builder5 =>
                    {
                        // With a selection that has children, the panel shows that item's name as
                        // a group label and only its children; otherwise it falls back to the full
                        // top-level menu.
                        if (_selectedMenuItem is not null && _selectedMenuItem.Items.Any())
                        {
                            __builder5.OpenElement(74, "div");
                            __builder5.AddAttribute(75, "class", "kom-nav-group");

                            __builder5.OpenElement(76, "span");
                            __builder5.AddAttribute(77, "class", "kom-nav-group__label");
                            __builder5.AddContent(78, _selectedMenuItem.DisplayName);
                            __builder5.CloseElement();

                            __builder5.AddMarkupContent(79, "\n                                    ");

                            __builder5.OpenComponent<SbNavMenu>(80);
                            __builder5.AddAttribute(81, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                foreach (var item in _selectedMenuItem.Items)
                                {
                                    __builder6.OpenComponent<MenuItemRenderer>(82);
                                    __builder6.AddComponentParameter(83, "MenuItem", item);
                                    __builder6.AddComponentParameter(84, "Level", 0);
                                    // Every child starts collapsed or expanded according to the
                                    // selected parent's IsCollapsed flag, not its own.
                                    __builder6.AddComponentParameter(85, "GroupStartsCollapsed", _selectedMenuItem.IsCollapsed);
                                    // Keying by Name keeps renderer instances matched to menu
                                    // items when the list changes; names must be unique among
                                    // siblings, because the renderer rejects duplicate keys.
                                    __builder6.SetKey(item.Name);
                                    __builder6.CloseComponent();
                                }
                            }));
                            __builder5.CloseComponent();

                            __builder5.CloseElement();
                        }
                        else
                        {
                            __builder5.OpenComponent<SbNavMenu>(86);
                            __builder5.AddAttribute(87, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                foreach (var item in MenuItems)
                                {
                                    __builder6.OpenComponent<MenuItemRenderer>(88);
                                    __builder6.AddComponentParameter(89, "MenuItem", item);
                                    __builder6.SetKey(item.Name);
                                    __builder6.CloseComponent();
                                }
                            }));
                            __builder5.CloseComponent();
                        }
                    }));

                    __builder4.CloseComponent();
                }));

                __builder3.CloseComponent();
            }));

            __builder2.AddAttribute(90, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenElement(91, "div");
                // The mobile modifier class is added only on mobile, to make room for the bottom
                // menu; on desktop the class string ends with a space.
                __builder3.AddAttribute(92, "class", $"kom-content-wrapper {(_isMobile ? "kom-content-wrapper--mobile-bottom-menu" : "")}");

                // The backdrop exists only while the mobile sidebar is open, and clicking it
                // toggles the sidebar closed.
                if (_isMobile && _mobileSidebarOpen)
                {
                    __builder3.OpenElement(93, "div");
                    __builder3.AddAttribute(94, "class", "kom-dual-sidebar-backdrop");
                    __builder3.AddAttribute(95, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ToggleMobileSidebar));
                    __builder3.AddAttribute(96, "aria-hidden", "true");
                    __builder3.CloseElement();
                }

                // On mobile the title and breadcrumbs render at the top of the content, because
                // the desktop top bar that normally carries them is not shown.
                if (_isMobile)
                {
                    __builder3.OpenElement(97, "div");
                    __builder3.AddAttribute(98, "class", "kom-content-wrapper__mobile-page-header");

                    if (!string.IsNullOrEmpty(PageLayout.Title))
                    {
                        __builder3.OpenElement(99, "h1");
                        __builder3.AddAttribute(100, "class", "kom-content-wrapper__mobile-page-title");
                        __builder3.AddContent(101, PageLayout.Title);
                        __builder3.CloseElement();
                    }

                    if (BlazorOptions.Value.ShowBreadcrumbs && PageLayout.BreadcrumbItems.Any())
                    {
                        __builder3.OpenComponent<SufiAbpBreadcrumbs>(102);
                        __builder3.AddComponentParameter(103, "ShowHome", false);
                        __builder3.CloseComponent();
                    }

                    __builder3.CloseElement();
                }


                // Content order is page alert, "Body.First" hook, page toolbar, page body,
                // "Body.Last" hook, then dynamic layout components.
                __builder3.OpenComponent<SufiAbpPageAlert>(104);
                __builder3.CloseComponent();

                __builder3.AddMarkupContent(105, "\n                ");

                __builder3.OpenComponent<SufiAbpLayoutHook>(106);
                __builder3.AddComponentParameter(107, "Name", "Body.First");
                __builder3.CloseComponent();

                __builder3.AddMarkupContent(108, "\n                \n                ");

                __builder3.OpenComponent<SufiAbpPageToolbar>(109);
                __builder3.CloseComponent();

                __builder3.AddMarkupContent(110, "\n                \n                ");

                __builder3.OpenElement(111, "div");
                __builder3.AddAttribute(112, "class", "kom-content-body");
                __builder3.AddContent(113, Body);
                __builder3.CloseElement();

                __builder3.AddMarkupContent(114, "\n                \n                ");

                __builder3.OpenComponent<SufiAbpLayoutHook>(115);
                __builder3.AddComponentParameter(116, "Name", "Body.Last");
                __builder3.CloseComponent();

                __builder3.AddMarkupContent(117, "\n                ");

                __builder3.OpenComponent<SufiAbpDynamicLayoutComponent>(118);
                __builder3.CloseComponent();

                // The year comes from the server or browser local clock at each render.
                if (BlazorOptions.Value.ShowFooter)
                {
                    __builder3.OpenElement(119, "footer");
                    __builder3.AddAttribute(120, "class", "kom-footer kom-footer--inline");
                    __builder3.AddMarkupContent(121, "\n                        &copy; ");
                    __builder3.AddContent(122, DateTime.Now.Year);
                    __builder3.AddContent(123, " ");
                    __builder3.AddContent(124, BrandingProvider.AppName);
                    __builder3.AddMarkupContent(125, " — ");
                    __builder3.AddContent(126, L["PoweredWithLoveBy"]);
                    __builder3.CloseElement();
                }

                __builder3.CloseElement();
            }));

            __builder2.CloseComponent();
            // These mobile extras are siblings of the shell rather than slots inside it, and they
            // disappear as soon as the viewport leaves mobile.
            if (_isMobile)
            {
                __builder2.OpenComponent<MobileBottomMenu>(127);
                __builder2.AddComponentParameter(128, "OnOpenMenu", EventCallback.Factory.Create(this, ToggleMobileSidebar));
                __builder2.AddComponentParameter(129, "OpenMenuAriaLabel", L["Menu"].Value);

                // Each shortcut slot renders two links to "/" with the home icon and the localized
                // "Home" label.
                __builder2.AddAttribute(130, "LeftShortcuts", (RenderFragment)(sb =>
                {
                    sb.OpenElement(131, "a");
                    sb.AddAttribute(132, "href", "/");
                    sb.AddAttribute(133, "class", "kom-mobile-bottom-menu__shortcut");
                    sb.AddAttribute(134, "aria-label", L["Home"].Value);
                    sb.OpenComponent<SbIcon>(135);
                    sb.AddComponentParameter(136, "Name", "home");
                    sb.AddComponentParameter(137, "Size", SbSize.Large);
                    sb.CloseComponent();
                    sb.CloseElement();
                    sb.AddMarkupContent(138, "\n                ");
                    sb.OpenElement(139, "a");
                    sb.AddAttribute(140, "href", "/");
                    sb.AddAttribute(141, "class", "kom-mobile-bottom-menu__shortcut");
                    sb.AddAttribute(142, "aria-label", L["Home"].Value);
                    sb.OpenComponent<SbIcon>(143);
                    sb.AddComponentParameter(144, "Name", "home");
                    sb.AddComponentParameter(145, "Size", SbSize.Large);
                    sb.CloseComponent();
                    sb.CloseElement();
                }));

                __builder2.AddAttribute(146, "RightShortcuts", (RenderFragment)(sb =>
                {
                    sb.OpenElement(147, "a");
                    sb.AddAttribute(148, "href", "/");
                    sb.AddAttribute(149, "class", "kom-mobile-bottom-menu__shortcut");
                    sb.AddAttribute(150, "aria-label", L["Home"].Value);
                    sb.OpenComponent<SbIcon>(151);
                    sb.AddComponentParameter(152, "Name", "home");
                    sb.AddComponentParameter(153, "Size", SbSize.Large);
                    sb.CloseComponent();
                    sb.CloseElement();
                    sb.AddMarkupContent(154, "\n                ");
                    sb.OpenElement(155, "a");
                    sb.AddAttribute(156, "href", "/");
                    sb.AddAttribute(157, "class", "kom-mobile-bottom-menu__shortcut");
                    sb.AddAttribute(158, "aria-label", L["Home"].Value);
                    sb.OpenComponent<SbIcon>(159);
                    sb.AddComponentParameter(160, "Name", "home");
                    sb.AddComponentParameter(161, "Size", SbSize.Large);
                    sb.CloseComponent();
                    sb.CloseElement();
                }));

                __builder2.CloseComponent();

                // The drawer renders only when the page's ToolbarContent is a RenderFragment. Its
                // Open state is two-way: OpenMobileActionsDrawer sets it, and the drawer writes
                // false back through OpenChanged.
                if (PageLayout.ToolbarContent is RenderFragment toolbarFragment)
                {
                    __builder2.OpenComponent<SbDrawer>(162);
                    __builder2.AddComponentParameter(163, "Title", L["PageActions"].Value);
                    __builder2.AddComponentParameter(164, "Placement", SbDrawerPlacement.Bottom);
                    __builder2.AddComponentParameter(165, "Height", "max-content");
                    __builder2.AddComponentParameter(166, "Class", "kom-mobile-actions-drawer");
                    __builder2.AddComponentParameter(167, "Open", _mobileActionsDrawerOpen);
                    __builder2.AddComponentParameter(168, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => _mobileActionsDrawerOpen = value));
                    __builder2.AddAttribute(169, "ChildContent", (RenderFragment)(sb =>
                    {
                        sb.AddContent(170, toolbarFragment);
                    }));
                    __builder2.CloseComponent();
                }
            }

            // Rendered last and in both modes, after the shell and any mobile extras.
            __builder2.OpenComponent<SufiAbpOverlayHost>(171);
            __builder2.CloseComponent();
        }));

        __builder.CloseComponent();
    }
}

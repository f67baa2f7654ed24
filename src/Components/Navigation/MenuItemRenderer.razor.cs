/*
 * Renders one navigation menu entry and, recursively, its children. An entry with children below
 * MaxLevel becomes a group with a toggle button and a submenu of nested renderers; any other entry
 * becomes an SbNavItem link. Each group builds a unique id at initialization and passes it to its
 * children as ParentMenuId. After its first render, a group imports a JavaScript module to
 * register its submenu element and apply the starting expansion. Clicks flip the expanded flag and
 * ask the module to apply the change; disposal unregisters the id and releases the module. Leaf
 * entries never load the module.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ValdeRa.SufiAbp.UI.Navigation;
using ValdeRa.SufiBlazor.Components;
using ValdeRa.SufiBlazor.Components.Common;
using ValdeRa.SufiBlazor.Components.Navigation;

namespace ValdeRa.KomTheme.Blazor.Components.Navigation;

/// <summary>
/// Renderer for individual menu items with expand/collapse animation in submenus.
/// </summary>
public class MenuItemRenderer : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Static-asset path of the script module, which each group instance imports on its first
    /// render.
    /// </summary>
    private const string JsModulePath = "./_content/ValdeRa.KomTheme.Blazor/kom-theme.js";

    /// <summary>
    /// Set only for groups whose import succeeded. It stays null for leaves and after a failed
    /// import.
    /// </summary>
    private IJSObjectReference? _jsModule;
    /// <summary>
    /// Filled by the element reference capture during render, so it is valid only from
    /// OnAfterRenderAsync onward.
    /// </summary>
    private ElementReference _submenuRef;
    private bool _isExpanded;
    /// <summary>
    /// Set once the first-render JS work finishes, whether or not that work succeeded.
    /// </summary>
    private bool _isInitialized;
    /// <summary>
    /// Guards OnParametersSet so the starting state is applied only once.
    /// </summary>
    private bool _initialStateSet;
    private string? _menuId;
    private string? _parentMenuId;

    /// <summary>
    /// The menu item to render.
    /// </summary>
    [Parameter]
    public ApplicationMenuItem MenuItem { get; set; } = default!;

    /// <summary>
    /// Current nesting level.
    /// </summary>
    [Parameter]
    public int Level { get; set; }

    /// <summary>
    /// Maximum nesting depth.
    /// </summary>
    [Parameter]
    public int MaxLevel { get; set; } = 4;

    /// <summary>
    /// Whether groups start collapsed.
    /// </summary>
    [Parameter]
    public bool GroupStartsCollapsed { get; set; }

    /// <summary>
    /// Parent menu ID for cascading collapse.
    /// </summary>
    [Parameter]
    public string? ParentMenuId { get; set; }

    [Inject]
    private IJSRuntime JS { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // At MaxLevel the children are dropped. With the default of 4, an item at Level 4 that has
        // children renders as a plain link to its own URL.
        if (MenuItem.Items.Any() && Level < MaxLevel)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "kom-menu-item kom-menu-item--parent " + (_isExpanded ? "kom-menu-item--expanded" : "") + " " + (Level == 0 ? "kom-menu-item--row" : ""));
            // Exposes the depth to CSS as a custom property, for example "--menu-level: 2" at the
            // third level.
            builder.AddAttribute(2, "style", "--menu-level: " + Level);

            builder.OpenElement(3, "button");
            builder.AddAttribute(4, "type", "button");
            builder.AddAttribute(5, "class", "kom-menu-item__header");
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleExpanded));

            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "kom-menu-item__icon " + (string.IsNullOrEmpty(MenuItem.Icon) && string.IsNullOrEmpty(MenuItem.CustomContent) ? "kom-menu-item__icon--placeholder" : ""));
            if (!string.IsNullOrEmpty(MenuItem.CustomContent))
            {
                // MarkupString inserts CustomContent as raw HTML without encoding, and
                // CustomContent takes precedence over Icon.
                builder.AddContent(9, new MarkupString(MenuItem.CustomContent));
            }
            else
            {
                builder.OpenComponent<SbIcon>(10);
                builder.AddComponentParameter(11, "Name", string.IsNullOrEmpty(MenuItem.Icon) ? "circle" : MenuItem.Icon);
                builder.AddComponentParameter(12, "Size", SbSize.Small);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.AddMarkupContent(13, " ");
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "class", "kom-menu-item__text");
            builder.AddContent(16, MenuItem.DisplayName);
            builder.CloseElement();

            builder.AddMarkupContent(17, " ");
            builder.OpenElement(18, "span");
            builder.AddAttribute(19, "class", "kom-menu-item__chevron");
            builder.OpenComponent<SbIcon>(20);
            builder.AddComponentParameter(21, "Name", "chevron-down");
            builder.AddComponentParameter(22, "Size", SbSize.ExtraSmall);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            builder.AddMarkupContent(23, " ");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "kom-menu-item__submenu");
            // The captured reference is what the JS module receives to act on the submenu element.
            builder.AddElementReferenceCapture(26, value => _submenuRef = value);

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "kom-menu-item__submenu-content");
            foreach (var child in MenuItem.Items)
            {
                builder.OpenComponent<MenuItemRenderer>(29);
                builder.AddComponentParameter(30, "MenuItem", child);
                builder.AddComponentParameter(31, "Level", Level + 1);
                builder.AddComponentParameter(32, "MaxLevel", MaxLevel);
                builder.AddComponentParameter(33, "GroupStartsCollapsed", GroupStartsCollapsed);
                // Each child gets this group's id as its parent id, which the child forwards to
                // registerMenuItem.
                builder.AddComponentParameter(34, "ParentMenuId", _menuId);
                // Keying by Name keeps each child component, and its expansion state, matched to
                // its item when the list changes. Sibling names must be unique, because Blazor
                // rejects duplicate keys.
                builder.SetKey(child.Name);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "kom-menu-item kom-menu-item--leaf " + (Level == 0 ? "kom-menu-item--row" : ""));
        builder.AddAttribute(37, "style", "--menu-level: " + Level);

        builder.OpenComponent<SbNavItem>(38);
        builder.AddComponentParameter(39, "Href", GetUrl());
        builder.AddComponentParameter(40, "Text", MenuItem.DisplayName);
        builder.AddComponentParameter(41, "Match", NavLinkMatch.All);
        builder.AddComponentParameter(42, "Icon", (RenderFragment)(iconBuilder =>
        {
            // Three icon cases apply: raw custom markup, a circle placeholder when Icon is empty,
            // or the named icon.
            if (!string.IsNullOrEmpty(MenuItem.CustomContent))
            {
                iconBuilder.OpenElement(43, "span");
                iconBuilder.AddAttribute(44, "class", "kom-menu-item__icon kom-menu-item__icon-custom");
                iconBuilder.AddContent(45, new MarkupString(MenuItem.CustomContent));
                iconBuilder.CloseElement();
            }
            else if (string.IsNullOrEmpty(MenuItem.Icon))
            {
                iconBuilder.OpenElement(46, "span");
                iconBuilder.AddAttribute(47, "class", "kom-menu-item__leaf-icon-placeholder");
                iconBuilder.OpenComponent<SbIcon>(48);
                iconBuilder.AddComponentParameter(49, "Name", "circle");
                iconBuilder.AddComponentParameter(50, "Size", SbSize.Small);
                iconBuilder.CloseComponent();
                iconBuilder.CloseElement();
            }
            else
            {
                iconBuilder.OpenComponent<SbIcon>(51);
                iconBuilder.AddComponentParameter(52, "Name", MenuItem.Icon);
                iconBuilder.AddComponentParameter(53, "Size", SbSize.Small);
                iconBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// This runs once per instance before the first render, so the id exists when the children
    /// render and when the module registers this item. For Name "Admin" at Level 1 the id is
    /// Admin_1_ followed by 32 hex digits, so two items with the same name and level still differ.
    /// </summary>
    protected override void OnInitialized()
    {
        // Generate unique menu ID by combining name, level, and a GUID
        _menuId = $"{MenuItem.Name}_{Level}_{Guid.NewGuid():N}";
        // ParentMenuId is copied once here, so later parameter changes do not reach
        // registerMenuItem.
        _parentMenuId = ParentMenuId;
    }

    /// <summary>
    /// The initial state is set on the first parameter update only: collapsed when
    /// GroupStartsCollapsed, expanded at level 0. A parent re-render keeps a user-toggled group as
    /// it is.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (_initialStateSet)
            return;
        _initialStateSet = true;

        // Set initial expansion state
        if (GroupStartsCollapsed && MenuItem.Items.Any())
        {
            // GroupStartsCollapsed takes precedence over the level-0 rule. Nested groups that meet
            // neither condition keep the default of false.
            _isExpanded = false;
        }
        else if (Level == 0 && MenuItem.Items.Any())
        {
            // Top-level groups start expanded
            _isExpanded = true;
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Only groups touch JS, and only once. The first render is the earliest point at which
        // _submenuRef is set.
        if (firstRender && MenuItem.Items.Any())
        {
            try
            {
                // Dynamic import through the JS runtime returns a module reference that must later
                // be disposed.
                _jsModule = await JS.InvokeAsync<IJSObjectReference>("import", JsModulePath);

                // Register with parent for cascading
                await _jsModule.InvokeVoidAsync("registerMenuItem", _menuId, _submenuRef, Level, _parentMenuId);

                // Apply initial expansion state
                if (_isExpanded)
                {
                    // A group that starts expanded has its submenu opened through the module as
                    // well as by the expanded class.
                    await _jsModule.InvokeVoidAsync("setSubmenuExpanded", _menuId, _submenuRef);
                }

                _isInitialized = true;
            }
            catch
            {
                // The group is marked initialized even on failure. If the import itself failed,
                // _jsModule is still null, so ToggleExpanded only flips the class. If a later call
                // failed, the module is kept and toggles still use it.
                _isInitialized = true;
            }
        }
    }

    /// <summary>
    /// Flips the flag first, so the re-render after the click updates the class regardless of JS.
    /// The module is called only after the first-render work has finished, so a click before that
    /// changes only the class.
    /// </summary>
    private async Task ToggleExpanded()
    {
        _isExpanded = !_isExpanded;

        if (_jsModule is not null && _isInitialized)
        {
            try
            {
                await _jsModule.InvokeVoidAsync("toggleSubmenu", _menuId, _submenuRef, _isExpanded);
            }
            catch
            {
                // Ignore JS errors
            }
        }
    }

    private string GetUrl()
    {
        // A null Url becomes "#", and an app-relative "~/admin" becomes "/admin" by dropping the
        // tilde.
        var url = MenuItem.Url ?? "#";
        if (url.StartsWith("~/"))
        {
            url = url[1..];
        }
        return url;
    }

    /// <summary>
    /// The inner catch lets the module still be disposed when unregistering throws, and the outer
    /// catch swallows errors from disposal itself. Leaves and failed imports have no module, so
    /// nothing runs for them.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        if (_jsModule is not null)
        {
            try
            {
                try
                {
                    // Unregister from parent module
                    await _jsModule.InvokeVoidAsync("unregisterMenuItem", _menuId);
                }
                catch { }

                await _jsModule.DisposeAsync();
            }
            catch
            {
                // Ignore disposal errors
            }
        }
    }
}

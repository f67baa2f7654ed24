/*
 * Shows the current user's avatar in the sidebar and, for a signed-in user, a dropdown menu that
 * opens from it. The menu lists the user's name, the e-mail when present, each entry of the "User"
 * application menu except logout-like ones, and a fixed logout entry at the bottom. Guests instead
 * get a single button that starts login. The "User" menu is fetched when the component initializes
 * and again on every location change, followed by a re-render, and Dispose removes that location
 * handler. Login and logout both leave the app with a full page load to the configured URLs.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using ValdeRa.SufiAbp.UI.Authentication;
using ValdeRa.SufiAbp.UI.Localization;
using ValdeRa.SufiAbp.UI.Navigation;
using ValdeRa.SufiBlazor.Components;
using ValdeRa.SufiBlazor.Components.Common;
using ValdeRa.SufiBlazor.Components.Overlays;
using ValdeRa.SufiBlazor.Components.Surfaces;
using ValdeRa.SufiBlazor.Icons;
using Volo.Abp.Users;

namespace ValdeRa.KomTheme.Blazor.Components.User;

public class SidebarUserAvatar : ComponentBase, IDisposable
{
    [Inject] private IStringLocalizer<SufiAbpFrameworkResource> L { get; set; } = default!;
    [Inject] private IOptions<AuthenticationOptions> AuthenticationOptions { get; set; } = default!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private IMenuManager MenuManager { get; set; } = default!;
    [Inject] private ICurrentUser CurrentUser { get; set; } = default!;

    /// <summary>
    /// Items of the "User" menu. This is null until OnInitializedAsync has fetched them, and the
    /// dropdown renders without these entries until then.
    /// </summary>
    private ApplicationMenu? _userMenu;
    /// <summary>
    /// Open state shared with SbMenu: the avatar button sets it through ToggleMenu, and SbMenu sets
    /// it through OpenChanged.
    /// </summary>
    private bool _menuOpen = false;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // The guest modifier marks the unauthenticated state; a signed-in user gets the base class
        // followed by a space.
        __builder.AddAttribute(1, "class", "kom-sidebar-user-avatar " + (CurrentUser.IsAuthenticated ? "" : "kom-sidebar-user-avatar--guest"));

        if (CurrentUser.IsAuthenticated)
        {
            __builder.OpenComponent<SbMenu>(2);
            __builder.AddComponentParameter(3, nameof(SbMenu.Open), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(_menuOpen));
            __builder.AddComponentParameter(4, nameof(SbMenu.OpenChanged), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, OnMenuOpenChanged)));
            __builder.AddComponentParameter(5, "Placement", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(SbPlacement.Right));
            __builder.AddComponentParameter(6, "Class", "kom-sidebar-user-avatar__menu");
            __builder.AddAttribute(7, "AnchorContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(8, "button");
                __builder2.AddAttribute(9, "type", "button");
                __builder2.AddAttribute(10, "class", "kom-sidebar-user-avatar__button");
                __builder2.AddAttribute(11, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, ToggleMenu));
                __builder2.AddAttribute(12, "title", CurrentUser.UserName);
                __builder2.OpenElement(13, "span");
                __builder2.AddAttribute(14, "class", "kom-sidebar-user-avatar__initials");
                __builder2.AddContent(15, GetInitials());
                __builder2.CloseElement();
                // Static status dot next to the initials; it shows no data.
                __builder2.AddMarkupContent(16, "\n                    <span class=\"kom-sidebar-user-avatar__status\"></span>");
                __builder2.CloseElement();
            }));
            __builder.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(18, "div");
                __builder2.AddAttribute(19, "class", "kom-sidebar-user-menu__header");
                __builder2.OpenElement(20, "div");
                __builder2.AddAttribute(21, "class", "kom-sidebar-user-menu__avatar");
                __builder2.AddContent(22, GetInitials());
                __builder2.CloseElement();
                __builder2.AddMarkupContent(23, "\n                    ");
                __builder2.OpenElement(24, "div");
                __builder2.AddAttribute(25, "class", "kom-sidebar-user-menu__info");
                __builder2.OpenElement(26, "span");
                __builder2.AddAttribute(27, "class", "kom-sidebar-user-menu__name");
                __builder2.AddContent(28, CurrentUser.UserName);
                __builder2.CloseElement();
                // The e-mail line is left out when the user has no e-mail.
                if (!string.IsNullOrEmpty(CurrentUser.Email))
                {
                    __builder2.OpenElement(29, "span");
                    __builder2.AddAttribute(30, "class", "kom-sidebar-user-menu__email");
                    __builder2.AddContent(31, CurrentUser.Email);
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(32, "\n                ");
                __builder2.OpenComponent<SbDivider>(33);
                __builder2.CloseComponent();

                // While the menu is still null this block is skipped, so the header is followed
                // only by the two dividers and the logout entry.
                if (_userMenu != null)
                {
                    // Logout-like items are filtered out here because the logout entry is rendered
                    // separately below with its own handler.
                    foreach (var menuItem in _userMenu.Items.Where(i => !IsLogoutItem(i)))
                    {
                        var item = menuItem;
                        __builder2.OpenComponent<SbMenuItem>(34);
                        // Each item navigates to its own Url and Target through NavigateToAsync;
                        // an item without a Url does nothing when clicked.
                        __builder2.AddComponentParameter(35, nameof(SbMenuItem.OnClick), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => NavigateToAsync(item.Url, item.Target))));
                        __builder2.AddAttribute(36, "Icon", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            var iconName = item.Icon;
                            // The icon is drawn only when the name is non-empty and
                            // SufiIcons.GetIcon finds it; otherwise the item gets no icon at all
                            // rather than a placeholder.
                            if (!string.IsNullOrEmpty(iconName) && SufiIcons.GetIcon(iconName) != null)
                            {
                                __builder3.OpenComponent<SbIcon>(37);
                                __builder3.AddComponentParameter(38, nameof(SbIcon.Name), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(iconName));
                                __builder3.CloseComponent();
                            }
                        }));
                        __builder2.AddAttribute(39, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.AddContent(40, item.DisplayName);
                        }));
                        __builder2.CloseComponent();
                    }
                }

                __builder2.OpenComponent<SbDivider>(41);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(42, "\n                ");
                __builder2.OpenComponent<SbMenuItem>(43);
                // The logout entry calls Logout directly instead of going through NavigateToAsync,
                // so it uses the configured LogoutUrl regardless of any menu item.
                __builder2.AddComponentParameter(44, nameof(SbMenuItem.OnClick), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Logout)));
                __builder2.AddAttribute(45, "Icon", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<SbIcon>(46);
                    __builder3.AddComponentParameter(47, nameof(SbIcon.Name), "log-out");
                    __builder3.CloseComponent();
                }));
                __builder2.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(49, L["Logout"]);
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenElement(50, "button");
            __builder.AddAttribute(51, "type", "button");
            __builder.AddAttribute(52, "class", "kom-sidebar-user-avatar__button");
            __builder.AddAttribute(53, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, Login));
            __builder.AddAttribute(54, "title", "Login");
            __builder.OpenComponent<SbIcon>(55);
            __builder.AddComponentParameter(56, "Name", "user");
            __builder.AddComponentParameter(57, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(SbSize.Small));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // The menu is loaded once here; the LocationChanged subscription that follows keeps it
        // current and is removed again in Dispose.
        _userMenu = await MenuManager.GetAsync("User");
        NavigationManager.LocationChanged += OnLocationChanged;
    }

    /// <summary>
    /// Event handlers return void, hence async void. After the menu is fetched again, InvokeAsync
    /// sends StateHasChanged through the component's dispatcher, which is needed when the event
    /// arrives outside the renderer's context.
    /// </summary>
    private async void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        _userMenu = await MenuManager.GetAsync("User");
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Keeps _menuOpen in step whenever SbMenu reports a change of its open state.
    /// </summary>
    private void OnMenuOpenChanged(bool open)
    {
        _menuOpen = open;
    }

    private static bool IsLogoutItem(ApplicationMenuItem item)
    {
        // Matches case-insensitively, first on the item's Name and then on its Url. For example, a
        // Name of "UserLogout" or a Url of "/Account/LogOut" both count as logout items.
        if (item.Name?.Contains("Logout", StringComparison.OrdinalIgnoreCase) == true)
        {
            return true;
        }

        if (!string.IsNullOrEmpty(item.Url) && item.Url.Contains("logout", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds up to two uppercase letters from the user name: the first letters of the first two
    /// words, else the first two characters, else the single character. For example, "alpha beta"
    /// gives "AB", "admin" gives "AD", "x" gives "X", and a null or empty name gives "?". Only
    /// space characters separate words, and runs of spaces produce no empty words.
    /// </summary>
    private string GetInitials()
    {
        if (string.IsNullOrEmpty(CurrentUser.UserName))
        {
            return "?";
        }

        var parts = CurrentUser.UserName.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length >= 2)
        {
            return $"{parts[0][0]}{parts[1][0]}".ToUpperInvariant();
        }

        return CurrentUser.UserName.Length >= 2 
            ? CurrentUser.UserName[..2].ToUpperInvariant()
            : CurrentUser.UserName.ToUpperInvariant();
    }

    private void ToggleMenu()
    {
        _menuOpen = !_menuOpen;
    }

    private async Task NavigateToAsync(string? uri, string? target = null)
    {
        if (string.IsNullOrEmpty(uri))
        {
            return;
        }

        // Only the exact target "_blank" opens a new window through the JavaScript open function;
        // any other target, including null, navigates within the app.
        if (target == "_blank")
        {
            await JSRuntime.InvokeVoidAsync("open", uri, target);
        }
        else
        {
            NavigationManager.NavigateTo(uri);
        }
    }

    private void Login()
    {
        // forceLoad: true bypasses client-side routing, so the browser loads LoginUrl with a full
        // request.
        NavigationManager.NavigateTo(AuthenticationOptions.Value.LoginUrl, forceLoad: true);
    }

    private void Logout()
    {
        NavigationManager.NavigateTo(AuthenticationOptions.Value.LogoutUrl, forceLoad: true);
    }

    /// <summary>
    /// Removes the LocationChanged handler so the NavigationManager no longer calls into this
    /// component after it is disposed.
    /// </summary>
    public void Dispose()
    {
        NavigationManager.LocationChanged -= OnLocationChanged;
    }
}

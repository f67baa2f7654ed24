/*
 * On first initialization, sends the browser to the login page, carrying the current page as an
 * escaped returnUrl.
 */
using Microsoft.AspNetCore.Components;

namespace ValdeRa.KomTheme.Blazor.Components;

public class RedirectToLogin : ComponentBase
{
    [Inject]
    private NavigationManager Navigation { get; set; } = null!;

    protected override void OnInitialized()
    {
        var returnUrl = Navigation.Uri;
        // The relative path, such as "orders?id=5", becomes "orders%3Fid%3D5" after escaping.
        var encodedReturnUrl = Uri.EscapeDataString(Navigation.ToBaseRelativePath(returnUrl));

        Navigation.NavigateTo($"Account/Login?returnUrl={encodedReturnUrl}", forceLoad: true);
    }
}

// The example host: it does the host framework's part for the theme (menus, toolbar, branding,
// cookie sign-in) and renders the theme's router.
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authorization.Policy;
using Microsoft.AspNetCore.Mvc;
using ValdeRa.KomTheme.Blazor.DependencyInjection;
using ValdeRa.KomTheme.Example.Components;
using ValdeRa.SufiAbp;
using ValdeRa.SufiAbp.UI.Branding;
using ValdeRa.SufiAbp.UI.Navigation;
using ValdeRa.SufiAbp.UI.Toolbars;

var builder = WebApplication.CreateBuilder(args);
// Serves the theme's and the stand-ins' _content/ files from the build, in any environment.
builder.WebHost.UseStaticWebAssets();

// Server interactivity registered here is required by AddInteractiveServerRenderMode on the
// component endpoint.
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddSufiAbpStandIns();
builder.Services.AddKomThemeBlazor();
builder.Services.AddScoped<IBrandingProvider, ExampleBrandingProvider>();
// Making the cookie the default scheme lets the sign-in and sign-out endpoints call SignInAsync
// and SignOutAsync without naming a scheme.
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie();
builder.Services.AddAuthorization();
builder.Services.AddCascadingAuthenticationState();
// The authorization middleware lets every request through: the theme's router decides, for full
// loads as for client-side navigation, between the page, the sign-in redirect and the 403 page.
builder.Services.AddSingleton<IAuthorizationMiddlewareResultHandler, RouterDecidesAuthorization>();

// Entries built without a URL only carry child Items; under Security, Administration nests the
// admin page, three levels deep.
builder.Services.AddSingleton(new ApplicationMenu("Main")
{
    Items =
    {
        new ApplicationMenuItem("Home", "Side menu", "/") { Icon = "home" },
        new ApplicationMenuItem("Layouts", "Layouts")
        {
            Icon = "grid",
            Items =
            {
                new ApplicationMenuItem("Layouts.TopMenu", "Top menu", "/top-menu"),
                new ApplicationMenuItem("Layouts.DualSidebar", "Dual sidebar", "/dual-sidebar") { Icon = "grid" },
                new ApplicationMenuItem("Layouts.Empty", "Empty", "/empty"),
            },
        },
        new ApplicationMenuItem("Security", "Security")
        {
            Icon = "lock",
            Items =
            {
                new ApplicationMenuItem("Security.Secure", "Signed-in page", "/secure") { Icon = "user" },
                new ApplicationMenuItem("Security.Admin", "Administration")
                {
                    Items = { new ApplicationMenuItem("Security.Admin.Page", "Admin page", "/admin") { Icon = "settings" } },
                },
            },
        },
    },
});
// Sign out targets the GET logout endpoint mapped below.
builder.Services.AddSingleton(new ApplicationMenu("User")
{
    Items =
    {
        new ApplicationMenuItem("User.Secure", "My page", "/secure") { Icon = "user" },
        new ApplicationMenuItem("User.TopMenu", "Top menu in a new tab", "/top-menu") { Icon = "grid", Target = "_blank" },
        new ApplicationMenuItem("Account.Logout", "Sign out", "/Account/Logout") { Icon = "log-out" },
    },
});
builder.Services.AddSingleton(new Toolbar("Main") { Items = { new ToolbarItem(typeof(ExampleToolbarItem)) } });

var app = builder.Build();

// Only en and ar are accepted as UI cultures.
app.UseRequestLocalization(options => options.AddSupportedUICultures("en", "ar"));
app.UseAuthentication();
// The form-bound sign-in endpoint gets antiforgery validation, so a post to it needs a valid
// antiforgery token.
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<ExampleDocument>().AddInteractiveServerRenderMode();

// The sign-in stand-in: signs the cookie in with the posted name, email and role.
app.MapPost("/Account/SignIn", async (HttpContext context, [FromForm] string userName, [FromForm] string? email,
    [FromForm] string? role, [FromForm] string? returnUrl) =>
{
    // The name claim is always present; email and role claims are added only when posted
    // non-empty, and a role claim is what IsInRole checks.
    var claims = new List<Claim> { new(ClaimTypes.Name, userName) };
    if (!string.IsNullOrEmpty(email)) claims.Add(new(ClaimTypes.Email, email));
    if (!string.IsNullOrEmpty(role)) claims.Add(new(ClaimTypes.Role, role));
    // Passing the scheme as the authentication type makes Identity.IsAuthenticated true; an
    // identity without one counts as anonymous.
    await context.SignInAsync(new ClaimsPrincipal(new ClaimsIdentity(claims, CookieAuthenticationDefaults.AuthenticationScheme)));
    // Leading slashes are stripped before ~/ is prefixed: "/secure" gives ~/secure, null gives ~/,
    // and "//host" gives the local path ~/host.
    return Results.LocalRedirect("~/" + returnUrl?.TrimStart('/'));
});
app.MapGet("/Account/Logout", async (HttpContext context) =>
{
    await context.SignOutAsync();
    return Results.LocalRedirect("~/");
});

app.Run();

/// <summary>
/// Only AppName changes; it is the text that AccountLayout and MobileTopBarLogo show.
/// </summary>
class ExampleBrandingProvider : DefaultBrandingProvider
{
    public override string AppName => "KomTheme Example";
}

class RouterDecidesAuthorization : IAuthorizationMiddlewareResultHandler
{
    /// <summary>
    /// Ignores authorizeResult and always calls next, so this middleware never challenges or
    /// forbids.
    /// </summary>
    public Task HandleAsync(RequestDelegate next, HttpContext context, AuthorizationPolicy policy,
        PolicyAuthorizationResult authorizeResult) => next(context);
}

/*
 * Sets up the application's router, which finds routable components in this component's assembly
 * and in AdditionalAssemblies. A matched page is rendered through AuthorizeRouteView inside
 * DefaultLayout, and after each navigation focus moves to the page's first h1. An authorization
 * failure is handled in two ways: a visitor who is not signed in is sent to login, while a
 * signed-in user without access sees a localized 403 error page in the same layout. An unmatched
 * address sets a localized page title and shows a localized 404 error page, also inside
 * DefaultLayout.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ValdeRa.KomTheme.Blazor.Layouts;
using ValdeRa.SufiAbp.UI.Localization;

namespace ValdeRa.KomTheme.Blazor.Components;

public class Routes : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Router>(0);
        __builder.AddComponentParameter(1, "AppAssembly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(typeof(Routes).Assembly));
        __builder.AddComponentParameter(2, "AdditionalAssemblies", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(AdditionalAssemblies));
        // Found receives the RouteData of the matched page, and AuthorizeRouteView and
        // FocusOnNavigate are both given that same instance.
        __builder.AddAttribute(3, "Found", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.RouteData>)((routeData) => (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<AuthorizeRouteView>(4);
            __builder2.AddComponentParameter(5, "RouteData", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(routeData));
            __builder2.AddComponentParameter(6, "DefaultLayout", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(DefaultLayout));
            __builder2.AddAttribute(7, "NotAuthorized", (Microsoft.AspNetCore.Components.RenderFragment<AuthenticationState>)((context) => (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // Comparing with true treats a missing Identity like an unauthenticated one, so
                // only a signed-in user reaches the 403 branch.
                if (context.User.Identity?.IsAuthenticated != true)
                {
                    __builder3.OpenComponent<RedirectToLogin>(8);
                    __builder3.CloseComponent();
                }
                else
                {
                    // No routed page is rendered here, so LayoutView wraps the error page in
                    // DefaultLayout explicitly, as AuthorizeRouteView would wrap a routed page.
                    __builder3.OpenComponent<LayoutView>(9);
                    __builder3.AddComponentParameter(10, "Layout", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(DefaultLayout));
                    __builder3.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<ValdeRa.SufiAbp.UI.Blazor.Components.SufiAbpErrorPage>(12);
                        __builder4.AddComponentParameter(13, "StatusCode", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(403));
                        __builder4.AddComponentParameter(14, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(L["NotAuthorized"]));
                        __builder4.AddComponentParameter(15, "Message", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(L["NotAuthorizedMessage"]));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }
            })));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(16, "\n        ");
            __builder2.OpenComponent<FocusOnNavigate>(17);
            __builder2.AddComponentParameter(18, "RouteData", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(routeData));
            // After navigation, focus moves to the first element that matches the h1 selector.
            __builder2.AddComponentParameter(19, "Selector", "h1");
            __builder2.CloseComponent();
        })));
        // For not-found content, the page title and the 404 page title both use the PageNotFound
        // key, and the message comes from PageNotFoundMessage.
        __builder.AddAttribute(20, "NotFound", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<PageTitle>(21);
            __builder2.AddAttribute(22, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // The localized value is cast to string so the page title receives the text
                // itself.
                __builder3.AddContent(23, (string)L["PageNotFound"]);
            }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(24, "\n        ");
            __builder2.OpenComponent<LayoutView>(25);
            __builder2.AddComponentParameter(26, "Layout", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(DefaultLayout));
            __builder2.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<ValdeRa.SufiAbp.UI.Blazor.Components.SufiAbpErrorPage>(28);
                __builder3.AddComponentParameter(29, "StatusCode", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(404));
                __builder3.AddComponentParameter(30, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(L["PageNotFound"]));
                __builder3.AddComponentParameter(31, "Message", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(L["PageNotFoundMessage"]));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
    /// <summary>
    /// Extra assemblies the Router searches for routable components, in addition to the assembly
    /// that holds Routes.
    /// </summary>
    [Parameter] public IEnumerable<Assembly> AdditionalAssemblies { get; set; } = default!;
    [Inject] private IStringLocalizer<SufiAbpFrameworkResource> L { get; set; } = default!;
    /// <summary>
    /// Layout used for routed pages and for both error pages; it is SideMenuLayout unless the
    /// parent sets another type.
    /// </summary>
    [Parameter] public System.Type DefaultLayout { get; set; } = typeof(SideMenuLayout);
}

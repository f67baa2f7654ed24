/*
 * Builds the application's root render tree: authentication state is cascaded around a Router that
 * resolves pages from this assembly plus any AdditionalAssemblies. A matched route renders through
 * AuthorizeRouteView inside DefaultLayout. Signed-out users are sent to RedirectToLogin, and
 * signed-in users who lack access see an alert. Unmatched addresses get a "Not found" title and an
 * alert inside the same DefaultLayout.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using ValdeRa.KomTheme.Blazor.Layouts;

namespace ValdeRa.KomTheme.Blazor.Components;

public class App : ComponentBase
{
    [Parameter]
    public IEnumerable<Assembly>? AdditionalAssemblies { get; set; }

    /// <summary>
    /// Unless the host passes another type, SideMenuLayout frames both found and not-found pages.
    /// </summary>
    [Parameter]
    public Type? DefaultLayout { get; set; } = typeof(SideMenuLayout);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The integer arguments are render-tree sequence numbers. Each call site keeps a fixed
        // value so Blazor's diff can match frames between renders, so new calls need fresh
        // numbers.
        builder.OpenComponent<CascadingAuthenticationState>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(stateContent =>
        {
            stateContent.OpenComponent<Router>(2);
            stateContent.AddComponentParameter(3, "AppAssembly", typeof(App).Assembly);
            stateContent.AddComponentParameter(4, "AdditionalAssemblies", AdditionalAssemblies);
            stateContent.AddAttribute(5, "Found", (RenderFragment<RouteData>)(routeData => foundContent =>
            {
                foundContent.OpenComponent<AuthorizeRouteView>(6);
                foundContent.AddComponentParameter(7, "RouteData", routeData);
                foundContent.AddComponentParameter(8, "DefaultLayout", DefaultLayout);
                foundContent.AddAttribute(9, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorizedContent =>
                {
                    // Only a user who is not authenticated is redirected, and that includes a null
                    // Identity. An authenticated user who fails a policy falls through to the
                    // alert below.
                    if (context.User.Identity?.IsAuthenticated != true)
                    {
                        notAuthorizedContent.OpenComponent<RedirectToLogin>(10);
                        notAuthorizedContent.CloseComponent();
                        return;
                    }
                    notAuthorizedContent.AddMarkupContent(11, "<p role=\"alert\">You are not authorized to access this resource.</p>");
                }));
                foundContent.AddAttribute(12, "Authorizing", (RenderFragment)(authorizingContent =>
                {
                    authorizingContent.AddMarkupContent(13, "<p>Checking authorization...</p>");
                }));
                foundContent.CloseComponent();
                foundContent.AddMarkupContent(14, "\n            ");
                foundContent.OpenComponent<FocusOnNavigate>(15);
                foundContent.AddComponentParameter(16, "RouteData", routeData);
                // After each navigation, FocusOnNavigate moves focus to the first element matching
                // "h1" on the new page.
                foundContent.AddComponentParameter(17, "Selector", "h1");
                foundContent.CloseComponent();
            }));
            stateContent.AddAttribute(18, "NotFound", (RenderFragment)(notFoundContent =>
            {
                notFoundContent.OpenComponent<PageTitle>(19);
                notFoundContent.AddAttribute(20, "ChildContent", (RenderFragment)(titleContent =>
                {
                    titleContent.AddContent(21, "Not found");
                }));
                notFoundContent.CloseComponent();
                notFoundContent.AddMarkupContent(22, "\n            ");
                // LayoutView wraps the message in DefaultLayout, so unknown addresses still get
                // the normal page frame.
                notFoundContent.OpenComponent<LayoutView>(23);
                notFoundContent.AddComponentParameter(24, "Layout", DefaultLayout);
                notFoundContent.AddAttribute(25, "ChildContent", (RenderFragment)(layoutContent =>
                {
                    layoutContent.AddMarkupContent(26, "<p role=\"alert\">Sorry, there's nothing at this address.</p>");
                }));
                notFoundContent.CloseComponent();
            }));
            stateContent.CloseComponent();
        }));
        builder.CloseComponent();
    }
}

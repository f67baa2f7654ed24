using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ValdeRa.KomTheme.Blazor.Layouts;

namespace ValdeRa.KomTheme.Blazor.Tests;

/// <summary>
/// Routed pages for the routing shells: each renders its class name in a paragraph.
/// </summary>
public abstract class TestPage : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
        => builder.AddMarkupContent(0, $"<p id=\"page\">{GetType().Name}</p>");
}

[Route("/open")]
public class OpenPage : TestPage;

[Route("/top")]
[Layout(typeof(TopMenuLayout))]
public class TopPage : TestPage;

[Route("/secure")]
[Authorize]
public class SecurePage : TestPage;

[Route("/admin")]
[Authorize(Roles = "admin")]
public class AdminPage : TestPage;

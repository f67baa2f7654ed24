/*
 * Renders MenuItemRenderer alone with a two-level Admin tree and checks group expansion, active
 * links and hrefs. Each group registers with the theme's script module through registerMenuItem,
 * passing its element id, its level and its parent's id. Each group unregisters when it is
 * disposed. Expanding and collapsing go through toggleSubmenu and setSubmenuExpanded. Level and
 * MaxLevel cap how deep children render.
 */
using Bunit;
using ValdeRa.KomTheme.Blazor.Components.Navigation;
using ValdeRa.SufiAbp.UI.Navigation;
using Xunit;

namespace ValdeRa.KomTheme.Blazor.Tests;

public class MenuItemRendererTests : KomTestContext
{
    /// <summary>
    /// The renderer imports the module at this path; SetupModule on it records the calls.
    /// </summary>
    private const string ModulePath = "./_content/ValdeRa.KomTheme.Blazor/kom-theme.js";

    /// <summary>
    /// Admin holds a leaf, Users, and a group, Settings, with one leaf, giving exactly two groups
    /// to register.
    /// </summary>
    private static ApplicationMenuItem Tree() => new("Admin", "Admin")
    {
        Items =
        {
            new ApplicationMenuItem("Admin.Users", "Users", "/admin/users"),
            new ApplicationMenuItem("Admin.Settings", "Settings") { Items = { new ApplicationMenuItem("Admin.Settings.Mail", "Mail", "/admin/settings/mail") } },
        },
    };

    /// <summary>
    /// By default the item is top-level with four levels of room below it.
    /// </summary>
    private IRenderedComponent<MenuItemRenderer> RenderItem(ApplicationMenuItem item, bool startsCollapsed = false, int level = 0, int maxLevel = 4)
        => Render<MenuItemRenderer>(p => p
            .Add(r => r.MenuItem, item)
            .Add(r => r.GroupStartsCollapsed, startsCollapsed)
            .Add(r => r.Level, level)
            .Add(r => r.MaxLevel, maxLevel));

    [Fact]
    public async Task Nested_groups_expand_and_collapse_through_the_script_and_leaves_are_active_on_an_exact_match()
    {
        var module = JSInterop.SetupModule(ModulePath);
        NavigateTo("/admin/users");

        var cut = RenderItem(Tree());

        Assert.NotNull(cut.Find(".kom-menu-item--row.kom-menu-item--expanded"));
        // Only the two groups register: Admin and Settings; leaves make no call.
        Assert.Equal(2, module.Invocations["registerMenuItem"].Count);
        // Argument 2 is the level and argument 0 the element id; the level-1 call's argument 3
        // must equal the root's id, linking child to parent.
        var parentId = (string)module.Invocations["registerMenuItem"].Single(i => (int)i.Arguments[2]! == 0).Arguments[0]!;
        Assert.Equal(parentId, module.Invocations["registerMenuItem"].Single(i => (int)i.Arguments[2]! == 1).Arguments[3]);
        module.VerifyInvoke("setSubmenuExpanded");
        Assert.Equal("/admin/users", cut.Find("a.active").GetAttribute("href"));

        // Index 1 is the nested Settings group, closed while Admin is open; clicking its button
        // opens it, and toggleSubmenu's third argument is true.
        var nested = cut.FindAll(".kom-menu-item--parent")[1];
        Assert.DoesNotContain("kom-menu-item--expanded", nested.ClassName);
        nested.QuerySelector("button")!.Click();
        Assert.Contains("kom-menu-item--expanded", cut.FindAll(".kom-menu-item--parent")[1].ClassName);
        Assert.Equal(true, module.VerifyInvoke("toggleSubmenu").Arguments[2]);

        // Clicking Admin's header collapses it.
        cut.Find(".kom-menu-item__header").Click();
        Assert.Empty(cut.FindAll(".kom-menu-item--row.kom-menu-item--expanded"));
        // A parent re-render keeps the user's choice.
        cut.Render();
        Assert.Empty(cut.FindAll(".kom-menu-item--row.kom-menu-item--expanded"));

        // Leaves are active only on an exact URL match, so a deeper path leaves no link active.
        NavigateTo("/admin/users/1");
        Assert.Empty(cut.FindAll("a.active"));

        await DisposeComponentsAsync();
        Assert.Equal(2, module.Invocations["unregisterMenuItem"].Count);
    }

    [Fact]
    public void A_group_that_starts_collapsed_is_not_expanded()
    {
        var module = JSInterop.SetupModule(ModulePath);

        var cut = RenderItem(Tree(), startsCollapsed: true);

        Assert.Empty(cut.FindAll(".kom-menu-item--expanded"));
        module.VerifyNotInvoke("setSubmenuExpanded");
    }

    [Fact]
    public void At_MaxLevel_a_group_renders_as_a_leaf_without_its_children()
    {
        // With level equal to maxLevel the group drops its children and toggle and renders as a
        // leaf, so Users never appears.
        var cut = RenderItem(Tree(), level: 2, maxLevel: 2);

        Assert.NotNull(cut.Find(".kom-menu-item--leaf"));
        Assert.Empty(cut.FindAll(".kom-menu-item--parent"));
        Assert.DoesNotContain("Users", cut.Markup);
    }

    /// <summary>
    /// Only an app-relative ~ prefix is removed; an absolute URL containing ~/ stays as is, and a
    /// null URL becomes #.
    /// </summary>
    [Theory]
    [InlineData("~/users", "/users")]
    [InlineData(null, "#")]
    [InlineData("https://example.test/~/x", "https://example.test/~/x")]
    public void Leaf_urls_drop_the_app_tilde_and_default_to_hash(string? url, string href)
    {
        var cut = RenderItem(new ApplicationMenuItem("Leaf", "Leaf", url));

        Assert.Equal(href, cut.Find("a").GetAttribute("href"));
    }
}

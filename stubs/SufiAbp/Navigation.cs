// Stand-in for the host framework's menu services (ValdeRa.SufiAbp.UI.Navigation): the host
// registers each menu as an ApplicationMenu and the manager serves it by name.
namespace ValdeRa.SufiAbp.UI.Navigation;

public class ApplicationMenu(string name)
{
    public string Name { get; } = name;
    public List<ApplicationMenuItem> Items { get; } = new();
}

public class ApplicationMenuItem(string name, string displayName, string? url = null)
{
    public string Name { get; } = name;
    public string DisplayName { get; } = displayName;
    public string? Url { get; } = url;
    public string? Icon { get; init; }
    public string? Target { get; init; }
    public string? CustomContent { get; init; }
    public bool IsCollapsed { get; init; }
    public List<ApplicationMenuItem> Items { get; } = new();
}

public interface IMenuManager
{
    Task<ApplicationMenu> GetAsync(string name);
}

/// <summary>
/// Serves the menus the host registered; an unknown name gives an empty menu.
/// </summary>
public class MenuManager(IEnumerable<ApplicationMenu> menus) : IMenuManager
{
    public Task<ApplicationMenu> GetAsync(string name)
        => Task.FromResult(menus.FirstOrDefault(m => m.Name == name) ?? new ApplicationMenu(name));
}

// Stand-in for the host framework's toolbars (ValdeRa.SufiAbp.UI.Toolbars): the host registers
// each toolbar and the manager serves it by name ("Main" for the layouts).
namespace ValdeRa.SufiAbp.UI.Toolbars;

public class ToolbarItem(Type componentType)
{
    public Type ComponentType { get; } = componentType;
}

public class Toolbar(string name)
{
    public string Name { get; } = name;
    public List<ToolbarItem> Items { get; } = new();
}

public interface IToolbarManager
{
    Task<Toolbar> GetAsync(string name);
}

public class ToolbarManager(IEnumerable<Toolbar> toolbars) : IToolbarManager
{
    public Task<Toolbar> GetAsync(string name)
        => Task.FromResult(toolbars.FirstOrDefault(t => t.Name == name) ?? new Toolbar(name));
}

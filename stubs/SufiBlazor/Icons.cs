// Stand-in for the component library's icon set (ValdeRa.SufiBlazor.Icons): a text glyph for each
// icon name the theme and the example use.
namespace ValdeRa.SufiBlazor.Icons;

public static class SufiIcons
{
    private static readonly Dictionary<string, string> Glyphs = new()
    {
        ["circle"] = "○",
        ["chevron-down"] = "▾",
        ["home"] = "⌂",
        ["grid"] = "▦",
        ["user"] = "☺",
        ["log-out"] = "⇥",
        ["menu"] = "☰",
        ["more"] = "⋯",
        ["thumbtack"] = "⚲",
        ["unpin"] = "✕",
        ["lock"] = "⚑",
        ["settings"] = "⚙",
        ["bell"] = "✉",
    };

    /// <summary>
    /// The glyph for a name, or null for an unknown name.
    /// </summary>
    public static string? GetIcon(string name) => Glyphs.GetValueOrDefault(name);
}

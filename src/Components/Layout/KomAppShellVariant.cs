namespace ValdeRa.KomTheme.Blazor.Components.Layout;

/// <summary>
/// Standard puts the header above a sidebar and body; DualSidebar puts the header beside the dual
/// sidebar.
/// </summary>
public enum KomAppShellVariant
{
    Standard,
    DualSidebar
}

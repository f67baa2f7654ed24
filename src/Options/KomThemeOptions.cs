namespace ValdeRa.KomTheme.Options;

/// <summary>
/// Theme options shared by every UI; the Blazor layouts read theirs from KomThemeBlazorOptions.
/// </summary>
public class KomThemeOptions
{
}

// Stand-in for the host framework's branding (ValdeRa.SufiAbp.UI.Branding): a host replaces the
// registration with its own subclass.
namespace ValdeRa.SufiAbp.UI.Branding;

public interface IBrandingProvider
{
    string AppName { get; }
    string? LogoUrl { get; }
}

public class DefaultBrandingProvider : IBrandingProvider
{
    public virtual string AppName => "SufiAbp";
    public virtual string? LogoUrl => null;
}

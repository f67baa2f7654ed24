// Stand-in for the host framework's localization resource; its English texts are in the .resx
// beside it, served through Microsoft.Extensions.Localization.
namespace ValdeRa.SufiAbp.UI.Localization;

public class SufiAbpFrameworkResource
{
}

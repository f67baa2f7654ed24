// Stand-in for the host framework's authentication options (ValdeRa.SufiAbp.UI.Authentication).
namespace ValdeRa.SufiAbp.UI.Authentication;

public class AuthenticationOptions
{
    public string LoginUrl { get; set; } = "Account/Login";
    public string LogoutUrl { get; set; } = "Account/Logout";
}

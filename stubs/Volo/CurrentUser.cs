// Stand-in for Volo.Abp.Users.ICurrentUser (not served here): reads the signed-in principal from
// Blazor's AuthenticationStateProvider.
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;

namespace Volo.Abp.Users;

/// <summary>
/// ABP's ICurrentUser also has Id, TenantId and Roles, absent from this stub.
/// </summary>
public interface ICurrentUser
{
    bool IsAuthenticated { get; }
    string? UserName { get; }
    string? Email { get; }
}

public class CurrentUser(AuthenticationStateProvider authenticationStateProvider) : ICurrentUser
{
    private ClaimsPrincipal Principal
        => authenticationStateProvider.GetAuthenticationStateAsync().GetAwaiter().GetResult().User;

    public bool IsAuthenticated => Principal.Identity?.IsAuthenticated == true;
    public string? UserName => Principal.Identity?.Name;
    public string? Email => Principal.FindFirst(ClaimTypes.Email)?.Value;
}

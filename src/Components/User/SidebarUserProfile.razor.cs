/*
 * Renders a sidebar profile block for the signed-in user: an initials avatar beside the user name
 * and, when present, the e-mail. For a guest, the outer container is rendered empty. GetInitials
 * follows the same rules as the avatar menu: it takes the first letters of the first two
 * space-separated words, else the first two characters, else the whole name, uppercased, and
 * returns "?" for an empty name.
 */
using Microsoft.AspNetCore.Components;
using Volo.Abp.Users;

namespace ValdeRa.KomTheme.Blazor.Components.User;

public class SidebarUserProfile : ComponentBase
{
    [Inject] private ICurrentUser CurrentUser { get; set; } = default!;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "kom-sidebar-user-profile");

        if (CurrentUser.IsAuthenticated)
        {
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "sb-stack sb-stack--row sb-stack--align-center");
            __builder.AddAttribute(4, "style", "gap: var(--sb-space-3);");

            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "kom-sidebar-user-profile__avatar");
            __builder.AddContent(7, GetInitials());
            __builder.CloseElement();

            __builder.AddMarkupContent(8, "\n            ");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "sb-stack sb-stack--column");
            // min-width: 0 lets this flex item shrink below the width of its text, so a long name
            // or e-mail does not stretch the row.
            __builder.AddAttribute(11, "style", "gap: 0; flex: 1; min-width: 0;");

            __builder.OpenElement(12, "span");
            __builder.AddAttribute(13, "class", "kom-sidebar-user-profile__name");
            __builder.AddContent(14, CurrentUser.UserName);
            __builder.CloseElement();

            // No e-mail line is rendered when the e-mail is empty.
            if (!string.IsNullOrEmpty(CurrentUser.Email))
            {
                __builder.OpenElement(15, "span");
                __builder.AddAttribute(16, "class", "kom-sidebar-user-profile__email");
                __builder.AddContent(17, CurrentUser.Email);
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }

    private string GetInitials()
    {
        // Example: "alpha beta gamma" yields "AB", "bo" yields "BO", and "q" yields "Q".
        if (string.IsNullOrEmpty(CurrentUser.UserName))
        {
            return "?";
        }

        var parts = CurrentUser.UserName.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length >= 2)
        {
            return $"{parts[0][0]}{parts[1][0]}".ToUpperInvariant();
        }

        return CurrentUser.UserName.Length >= 2 
            ? CurrentUser.UserName[..2].ToUpperInvariant()
            : CurrentUser.UserName.ToUpperInvariant();
    }
}

/*
 * Reads the user's id and name claims; a missing id claim yields 0, and an id that is not numeric
 * throws FormatException.
 */
using System.Security.Claims;

namespace Accreditation.Core.Extensions;

public static class ClaimPrincipalExtensions
{
    public static int GetId(this ClaimsPrincipal claimsPrincipal)
        => Convert.ToInt32(claimsPrincipal.FindFirstValue(ClaimTypes.NameIdentifier));

    public static string GetName(this ClaimsPrincipal claimsPrincipal)
        => claimsPrincipal.FindFirstValue(ClaimTypes.Name);
}

using Microsoft.AspNetCore.Components;

using System.Globalization;
using System.Net;

namespace Accreditation.Core.Helpers;

public static class PhoneHelper
{
    /// <summary>
    /// Strips '+', spaces, parentheses, ':' and '-'. A null input gives an empty string.
    /// </summary>
    public static string ReplaceInvalidCharsInPhone(string? phone)
        => phone?.Replace("+", string.Empty)
            .Replace(" ", string.Empty)
            .Replace("(", string.Empty)
            .Replace(")", string.Empty)
            .Replace(":", string.Empty)
            .Replace("-", string.Empty)
        ?? string.Empty;

    /// <summary>
    /// Formats a digits-only number as "+7 (912) 345-67-89" from "79123456789". Input that does not
    /// parse is kept as typed. MarkupString renders without escaping, so the text is HTML-encoded
    /// first.
    /// </summary>
    public static MarkupString FormatNumber(string number)
    {
        if (long.TryParse(number, out var x))
        {
            number = string.Format(CultureInfo.GetCultureInfo("ru-Ru"), "{0:+# (###) ###-##-##}", x);
        }

        return new MarkupString(WebUtility.HtmlEncode(number));
    }

    /// <summary>
    /// Same formatting as FormatNumber, returned as plain text.
    /// </summary>
    public static string FormatNumberString(string number)
    {
        if (long.TryParse(number, out var x))
        {
            number = string.Format(CultureInfo.GetCultureInfo("ru-Ru"), "{0:+# (###) ###-##-##}", x);
        }

        return number;
    }
}

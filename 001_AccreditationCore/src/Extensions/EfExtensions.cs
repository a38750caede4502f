using Microsoft.EntityFrameworkCore;

namespace Accreditation.Core.Extensions;

public static class EfExtensions
{
    /// <summary>
    /// Copies the current values of the concurrency tokens into the original values. The next save
    /// then checks against the current value instead of the one first loaded.
    /// </summary>
    public static void ResetConcurrencyValues(this DbContext context, object entity)
    {
        var entry = context.Entry(entity);
        foreach (var property in entry.Metadata.GetProperties().Where(x => x.IsConcurrencyToken))
        {
            entry.OriginalValues[property] = entry.CurrentValues[property];
        }
    }

    /// <summary>
    /// Escapes the LIKE wildcards '%' and '_', and '^' itself, for patterns that declare '^' as
    /// their escape character, so the text matches as typed.
    /// </summary>
    public static string EscapeLike(this string value)
        => value.Replace("^", "^^").Replace("%", "^%").Replace("_", "^_");
}

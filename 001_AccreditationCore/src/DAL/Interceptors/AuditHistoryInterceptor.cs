/*
 * Adds audit rows for selected changes to requests and quotas just before EF Core saves, so they
 * are committed in the same save as the change itself. A Request whose StatusId changed gets a row
 * holding the new status name. A Quota whose CountTransports changed gets a row holding the
 * formatted count. When a Request or Quota is being deleted, its earlier audit rows are removed by
 * a direct delete statement. The save then continues through the base interceptor.
 */
using Accreditation.Core.Enums;
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Accreditation.Core.DAL.Interceptors;

public class AuditHistoryInterceptor : SaveChangesInterceptor
{
    public override async ValueTask<InterceptionResult<int>> SavingChangesAsync(
        DbContextEventData eventData,
        InterceptionResult<int> result,
        CancellationToken cancellationToken = new CancellationToken())
    {
        // The cast throws InvalidCastException if this interceptor is registered on any other
        // DbContext type.
        var dbContext = (AccreditationContext)eventData.Context;

        // ToList takes a snapshot because WriteAudit adds entities to the same change tracker
        // while the loop runs, and enumerating the live tracker would fail.
        var modifiedEntries = dbContext
            .ChangeTracker
            .Entries()
            .Where(e => e.State == EntityState.Modified)
            .ToList();

        foreach (var entry in modifiedEntries)
        {
            if (entry.Entity is Request request)
            {
                var modifiedProperties = entry.Properties.Where(property => property.IsModified);

                foreach (var property in modifiedProperties)
                {
                    var propertyName = property.Metadata.Name;

                    if (propertyName == nameof(Request.StatusId))
                    {
                        var newValue = (int?)property.CurrentValue;
                        // If no Status row matches, or the new StatusId is null, statusName is
                        // null and WriteAudit stores an empty string.
                        var statusName = await dbContext.Statuses
                            .Where(s => s.Id == newValue)
                            .Select(s => s.Name)
                            .FirstOrDefaultAsync(cancellationToken);

                        WriteAudit(dbContext, EntityType.Request, request.Id, propertyName, statusName);
                    }
                }
            }

            if (entry.Entity is Quota quota)
            {
                var modifiedProperties = entry.Properties.Where(property => property.IsModified);

                foreach (var property in modifiedProperties)
                {
                    var propertyName = property.Metadata.Name;

                    if (propertyName == nameof(Quota.CountTransports))
                    {
                        var newValue = (int)property.CurrentValue!;
                        // The "n0" format adds group separators and no decimals, following the
                        // current culture; under en-US, 1500 becomes "1,500".
                        WriteAudit(dbContext, EntityType.Quota, quota.Id, propertyName, $"{newValue:n0}");
                    }
                }
            }
        }

        var deleteEntries = dbContext
            .ChangeTracker
            .Entries()
            .Where(e => e.State == EntityState.Deleted)
            .ToList();

        foreach (var entry in deleteEntries)
        {
            if (entry.Entity is Request request)
            {
                // ExecuteDeleteAsync sends its DELETE to the database right away, separately from
                // the pending SaveChanges.
                await DeleteAudits(dbContext, EntityType.Request, request.Id, cancellationToken);
            }

            if (entry.Entity is Quota quota)
            {
                await DeleteAudits(dbContext, EntityType.Quota, quota.Id, cancellationToken);
            }
        }

        return await base.SavingChangesAsync(eventData, result, cancellationToken);
    }

    /// <summary>
    /// CreatedById stays null when the context has no current user.
    /// </summary>
    private static void WriteAudit(AccreditationContext dbContext, EntityType entityType, int entityId, string field, string? value)
    {
        dbContext.AuditHistories.Add(new AuditHistory()
        {
            CreatedOn = DateTime.UtcNow,
            CreatedById = dbContext.CurrentUser?.Id,
            EntityType = entityType,
            EntityId = entityId,
            EntityField = field,
            Value = value ?? string.Empty
        });
    }

    private static async Task DeleteAudits(AccreditationContext dbContext, EntityType entityType, int entityId, CancellationToken cancellationToken)
    {
        await dbContext.AuditHistories
            .Where(h => h.EntityType == entityType && h.EntityId == entityId)
            .ExecuteDeleteAsync(cancellationToken);
    }
}

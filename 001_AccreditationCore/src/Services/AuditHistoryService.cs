/*
 * Returns one page of audit history rows for a single entity field, plus the total count. It
 * filters by entity type, entity id and field name, then sorts newest first. Next it counts the
 * matches and applies the grid's optional Skip and Top. Finally it loads the rows untracked, with
 * their creator, and maps them to DTOs.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Accreditation.Core.ViewModels;
using Microsoft.EntityFrameworkCore;

#nullable enable
namespace Accreditation.Core.Services;

public class AuditHistoryService(IDbContextFactory<AccreditationContext> contextFactory, IMapper<AuditHistory, AuditHistoryDto> mapper) 
    : BaseService<AuditHistory, AuditHistoryDto>(contextFactory, mapper)
{
    public async ValueTask<(int total, List<AuditHistoryDto> data)> GetFiltered(AuditHistoryFilter filter, CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);

        var query = context.AuditHistories
            .AsQueryable();

        query = query.Where(c =>
                c.EntityType == filter.Type
                && c.EntityId == filter.EntityId
                && c.EntityField == filter.EntityField)
            .OrderByDescending(g => g.CreatedOn);

        // The count runs before Skip and Take are applied, so the total covers every match and not
        // just the returned page.
        var total = await query.CountAsync(cancellationToken);

        if (filter.GridArgs.Skip.HasValue)
        {
            query = query.Skip(filter.GridArgs.Skip.Value);
        }

        if (filter.GridArgs.Top.HasValue)
        {
            query = query.Take(filter.GridArgs.Top.Value);
        }

        // Include brings CreatedBy back in this same query, so the mapper receives rows with their
        // creator already loaded.
        var data = await query
            .AsNoTracking()
            .Include(m => m.CreatedBy)
            .ToListAsync(cancellationToken);
        
        return (total, Mapper.MapToDto(data));
    }
}

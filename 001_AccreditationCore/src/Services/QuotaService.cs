/*
 * Serves the quota grid: a filtered, sorted and paged listing, plus create, update and delete.
 * Each method opens its own context from the factory and disposes it in a finally block, so no
 * context is shared between calls. Create and update map the DTO to a model and run the uniqueness
 * check before any write. The check allows one quota per initiator and pass type. Results use
 * Either: the left holds the saved DTO or true, and the right holds a message explaining why
 * nothing was written.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Extensions;
using Accreditation.Core.Models;
using Accreditation.Core.Services.System;
using Accreditation.Core.ViewModels;
using EasyMonads;
using Microsoft.EntityFrameworkCore;
using Radzen;

namespace Accreditation.Core.Services;

public class QuotaService : BaseService<Quota, QuotaDto>
{
    /// <summary>
    /// Supplies the user that create and update assign to the context before saving.
    /// </summary>
    private readonly SecurityService _securityService;
    
    public QuotaService(IDbContextFactory<AccreditationContext> contextFactory, IMapper<Quota, QuotaDto> mapper, SecurityService securityService) : base(
        contextFactory, mapper)
    {
        _securityService = securityService;
    }

    public async ValueTask<(int Total, List<QuotaDto> Data)> GetFiltered(QuotaFilter filter,
        CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            var data = context.Quotas.AsQueryable();

            if (filter.InitiatorId != null) data = data.Where(c => c.InitiatorId == filter.InitiatorId);
            if (!string.IsNullOrWhiteSpace(filter.SearchString))
            {
                // Like is called with "^" as its escape character, so the escaping in the pattern
                // must use that same character for literal % or _ in the search text. Id and
                // CountTransports are matched by plain substring on their text form instead, so
                // "12" matches Id 112 or 1200.
                var pattern = $"%{filter.SearchString.EscapeLike()}%";
                data = data.Where(c =>
                    c.Id.ToString().Contains(filter.SearchString) ||
                    c.CountTransports.ToString().Contains(filter.SearchString) ||
                    EF.Functions.Like(c.Initiator.FullName, pattern, "^") ||
                    EF.Functions.Like(c.Initiator.Name, pattern, "^") ||
                    EF.Functions.Like(c.TypePass.Name, pattern, "^"));
            }
            
            // Only the first sort from the grid is used. An unknown property name leaves the query
            // unsorted. InitiatorName and TypePassName sort by the related entity's Name.
            var sort = filter.GridArgs.Sorts.FirstOrDefault();
            if (sort != null)
            {
                data = sort.Property switch
                {
                    nameof(Quota.Id) => sort.SortOrder == SortOrder.Ascending
                        ? data.OrderBy(s => s.Id)
                        : data.OrderByDescending(s => s.Id),
                    nameof(Quota.CountTransports) => sort.SortOrder == SortOrder.Ascending
                        ? data.OrderBy(s => s.CountTransports)
                        : data.OrderByDescending(s => s.CountTransports),
                    nameof(Quota.UsedCountTransports) => sort.SortOrder == SortOrder.Ascending
                        ? data.OrderBy(s => s.UsedCountTransports)
                        : data.OrderByDescending(s => s.UsedCountTransports),
                    nameof(QuotaDto.InitiatorName) => sort.SortOrder == SortOrder.Ascending
                        ? data.OrderBy(s => s.Initiator.Name)
                        : data.OrderByDescending(s => s.Initiator.Name),
                    nameof(QuotaDto.TypePassName) => sort.SortOrder == SortOrder.Ascending
                        ? data.OrderBy(s => s.TypePass.Name)
                        : data.OrderByDescending(s => s.TypePass.Name),
                    _ => data
                };
            }

            // Counted after filtering but before Skip/Take, so the total covers every matching row
            // for the pager, not just the current page.
            var count = await data.CountAsync(cancellationToken);

            // Skip is applied before Take. Without a sort, the rows on each page come in whatever
            // order the database returns.
            if (filter.GridArgs.Skip.HasValue) data = data.Skip(filter.GridArgs.Skip.Value);
            if (filter.GridArgs.Top.HasValue) data = data.Take(filter.GridArgs.Top.Value);

            // Loads Initiator and TypePass with each quota for the mapper. No tracking is needed
            // because nothing here is saved.
            var models = await data.Include(m => m.Initiator)
                .Include(m => m.TypePass)
                .AsNoTracking()
                .ToListAsync(cancellationToken);
            var items = Mapper.MapToDto(models);
            return (count, items);
        }
        finally
        {
            await context.DisposeAsync();
        }
    }

    public async ValueTask<Either<QuotaDto, string>> CreateFromGrid(QuotaDto dto,
        CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            var model = Mapper.MapToModel(dto);
            var validate = await ValidateBeforeSave(model, cancellationToken);
            // A right from validation is passed straight back as the message, and nothing is
            // added. RightOrDefault falls back to an empty string.
            if (validate.IsRight) return validate.RightOrDefault(string.Empty);
            context.CurrentUser = await _securityService.GetCurrentUser(cancellationToken);
            await context.AddAsync(model, cancellationToken);
            await context.SaveChangesAsync(cancellationToken);
            return Mapper.MapToDto(model);
        }
        finally
        {
            await context.DisposeAsync();
        }
    }

    public async ValueTask<Either<QuotaDto, string>> UpdateFromGrid(QuotaDto dto,
        CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            var model = Mapper.MapToModel(dto);
            var validate = await ValidateBeforeUpdate(model, cancellationToken);
            if (validate.IsRight) return validate.RightOrDefault(string.Empty);
            context.CurrentUser = await _securityService.GetCurrentUser(cancellationToken);
            // Update attaches the detached model and marks it modified, so every mapped column is
            // written from the DTO's values.
            context.Update(model);
            await context.SaveChangesAsync(cancellationToken);
            return Mapper.MapToDto(model);
        }
        finally
        {
            await context.DisposeAsync();
        }
    }

    public async ValueTask<Either<bool, string>> DeleteFromGrid(QuotaDto dto,
        CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            // A quota that is already gone counts as a successful delete, so deleting the same row
            // twice returns true both times.
            var model = await context.Quotas.FindAsync(new object[] { dto.Id }, cancellationToken);
            if (model == null) return true;

            var validate = await ValidateBeforeDelete(model, cancellationToken);
            // A right from delete validation is returned as the message, and the row is kept.
            if (validate.IsRight) return validate.RightOrDefault(string.Empty);
            context.Remove(model);
            await context.SaveChangesAsync(cancellationToken);
            return true;
        }
        finally
        {
            await context.DisposeAsync();
        }
    }

    /// <summary>
    /// Create and update share the same uniqueness rule.
    /// </summary>
    public override async ValueTask<Either<bool, string>> ValidateBeforeSave(Quota model,
        CancellationToken cancellationToken = default)
    {
        return await CheckUnique(model, cancellationToken);
    }

    public override async ValueTask<Either<bool, string>> ValidateBeforeUpdate(Quota model,
        CancellationToken cancellationToken = default)
    {
        return await CheckUnique(model, cancellationToken);
    }

    /// <summary>
    /// A quota conflicts with any other row that has the same InitiatorId and TypePassId. Its own
    /// Id is excluded so an update does not clash with itself. Example: Id 5 exists for initiator 3
    /// and pass type 2. Saving Id 7 with that pair returns the message with id = 5, while updating
    /// Id 5 passes.
    /// </summary>
    private async ValueTask<Either<bool, string>> CheckUnique(Quota model,
        CancellationToken cancellationToken = default)
    {
        // Uses a separate context from the caller's, so the check sees only rows already saved in
        // the database.
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            var uniqueModel = await context.Quotas.FirstOrDefaultAsync(g =>
                g.InitiatorId == model.InitiatorId &&
                g.TypePassId == model.TypePassId &&
                g.Id != model.Id, cancellationToken);

            if (uniqueModel != null)
                return $"Квота с такими данными уже добавлена в систему (id = {uniqueModel.Id})";

            return true;
        }
        finally
        {
            await context.DisposeAsync();
        }
    }
}

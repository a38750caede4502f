/*
 * Backs a data grid for security status records with a filtered, sorted and paged listing, create,
 * update and delete operations, and an Id/Name list for combo boxes. Every method opens its own
 * context through GetDbContextAsync and disposes it in a finally block, so no context or tracked
 * entity is shared between calls. The write methods run a base-class validation hook before
 * touching the database. A Right result from that hook is handed back as the message in place of
 * the saved DTO or the true flag.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Accreditation.Core.Extensions;
using EasyMonads;
using Microsoft.EntityFrameworkCore;
using Radzen;

namespace Accreditation.Core.Services;

public class SecurityStatusService : BaseService<SecurityStatus, SecurityStatusDto>
{
    public SecurityStatusService(IDbContextFactory<AccreditationContext> contextFactory, IMapper<SecurityStatus, SecurityStatusDto> mapper) : base(contextFactory, mapper)
    {
    }

    public async ValueTask<(int total, List<SecurityStatusDto> data)> GetFiltered(LoadDataArgs args, String searchString, CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            IQueryable<SecurityStatus> query = context.SecurityStatuses.AsQueryable();
            // The null-conditional keeps a null search as null, so the whitespace check below
            // skips filtering for it just as it does for blank text.
            searchString = searchString?.EscapeLike();
            if (!string.IsNullOrWhiteSpace(searchString))
            {
                // Matches when the search text appears in the Id's string form or anywhere in
                // Name; "^" is the LIKE escape character, so "%" and "_" typed by the user match
                // as typed.
                query = query.Where(c => c.Id.ToString().Contains(searchString) || EF.Functions.Like(c.Name, String.Format("%{0}%", searchString), "^"));
            }
            // Only the first sort is honoured. A property other than "Id" or "Name" falls through
            // the switch, and this method then applies no ordering at all.
            var sort = args.Sorts.FirstOrDefault();
            if (sort != null)
            {
                var property = sort.Property;
                switch (property)
                {
                    case "Id":
                        query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Id) : query.OrderByDescending(s => s.Id);
                        break;
                    case "Name":
                        query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Name) : query.OrderByDescending(s => s.Name);
                        break;
                }
            }
            // The count is taken after filtering but before paging, so the pager sees every match.
            // For example, 57 matches with Skip 20 and Top 10 give a total of 57 and 10 rows.
            var total = await query.CountAsync(cancellationToken);
            if (args.Skip != null)
            {
                query = query.Skip(args.Skip.Value);
            }

            if (args.Top != null)
            {
                query = query.Take(args.Top.Value);
            }
            // The entities are only read and mapped before the context is disposed, so change
            // tracking would serve no purpose.
            query = query.AsNoTracking();
            var data = Mapper.MapToDto(await query.ToListAsync(cancellationToken));
            return (total, data);
        }
        finally
        {
            await context.DisposeAsync();
        }
    }

    public async ValueTask<Either<SecurityStatusDto, String>> CreateFromGrid(SecurityStatusDto dto, CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            var model = Mapper.MapToModel(dto);
            var validationResult = await ValidateBeforeSave(model, cancellationToken);
            // A Right value holds a validation message. Returning it here means nothing is added
            // or saved.
            if (validationResult.IsRight)
            {
                return validationResult.RightOrDefault(string.Empty);
            }
            await context.AddAsync(model, cancellationToken);
            await context.SaveChangesAsync(cancellationToken);
            // The DTO is mapped from the model after SaveChanges, so it reflects the model as it
            // stands once saved.
            return Mapper.MapToDto(model);
        }
        finally
        {
            await context.DisposeAsync();
        }
    }

    public async ValueTask<Either<SecurityStatusDto, String>> UpdateFromGrid(SecurityStatusDto dto, CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);

        try
        {
            var model = Mapper.MapToModel(dto);
            var validationResult = await ValidateBeforeUpdate(model, cancellationToken);
            if (validationResult.IsRight)
            {
                return validationResult.RightOrDefault(string.Empty);
            }
            // Update attaches the detached model and marks it modified without loading the row
            // first. Every mapped property is therefore written from the DTO.
            context.Update(model);
            await context.SaveChangesAsync(cancellationToken);
            return Mapper.MapToDto(model);
        }
        finally
        {
            await context.DisposeAsync();
        }
    }

    public async ValueTask<Either<bool, String>> DeleteFromGrid(SecurityStatusDto dto, CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);

        try
        {
            var model = await context.SecurityStatuses.FindAsync(new object[] { dto.Id }, cancellationToken);
            // A missing row counts as success, so deleting an already deleted record still returns
            // true.
            if (model == null)
            {
                return true;
            }
            // Validation runs on the entity loaded from the database, not on the incoming DTO.
            var validationResult = await ValidateBeforeDelete(model, cancellationToken);
            if (validationResult.IsRight)
            {
                return validationResult.RightOrDefault(string.Empty);
            }
            context.Remove(model);
            await context.SaveChangesAsync(cancellationToken);
            return true;
        }
        finally
        {
            await context.DisposeAsync();
        }
    }

    public override async ValueTask<List<ComboBoxDto>> GetForComboBox(CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            // The projection runs inside the query, so only Id and Name are read, and the results
            // come back ordered by Id.
            return await context.Set<SecurityStatus>().Select(t => new ComboBoxDto
            {
                Id = t.Id,
                Name = t.Name,
            }).OrderBy(f => f.Id).ToListAsync(cancellationToken);
        }
        finally
        {
            await context.DisposeAsync();
        }
    }
}

/*
 * Serves Status records to a Radzen data grid and a combo box, opening a fresh context from the
 * factory in each call, so no tracked state is shared between calls. Grid reads filter, count,
 * sort and then page the query. Writes map the DTO to an entity, run the matching base-class
 * validation hook, and save only when that hook returns no message. Results come back as an Either
 * whose left side holds the DTO or true and whose right side holds a validation message.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Microsoft.EntityFrameworkCore;
using EasyMonads;
using Accreditation.Core.Models;
using Radzen;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Extensions;

namespace Accreditation.Core.Services;

public class StatusService(IDbContextFactory<AccreditationContext> contextFactory, IMapper<Status, StatusDto> mapper) 
    : BaseService<Status, StatusDto>(contextFactory, mapper)
{
    public async ValueTask<(int recordCount, List<StatusDto>)> GetFiltered(LoadDataArgs args, string searchString, CancellationToken cancellationToken = default)
      { 
          await using var context = await GetDbContextAsync(cancellationToken);

          var query = context.Statuses.AsQueryable(); 
          // The LIKE pattern below passes ^ as its escape character, and a null search string
          // stays null and skips filtering.
          searchString = searchString?.EscapeLike();
          if (!string.IsNullOrWhiteSpace(searchString))
          { 
              query = query.Where(c => c.Id.ToString().Contains(searchString) ||
                                        c.Index.ToString().Contains(searchString) ||
                                        EF.Functions.Like(c.Name, $"%{searchString}%", "^"));
          }
          // Get total count
          var recordCount = await query.CountAsync(cancellationToken);

          // Apply sorting
          if (args.Sorts != null)
          {
              // Only the first sort descriptor is used, and an unknown property name leaves the
              // query order unchanged.
              var sortField = args.Sorts.FirstOrDefault();
              if (sortField != null)
              {
                  query = sortField.Property switch
                  {
                      "Id" => sortField.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Id) : query.OrderByDescending(s => s.Id),
                      "Name" => sortField.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Name) : query.OrderByDescending(s => s.Name),
                      "Index" => sortField.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Index) : query.OrderByDescending(s => s.Index),
                      "Positive" => sortField.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Positive) : query.OrderByDescending(s => s.Positive),

                      _ => query
                  };
              }
          }

          // Apply paging
          if (args.Skip.HasValue)
          {
              // Skip and Take run after ordering; for example, Skip 20 and Top 10 returns rows 21
              // to 30 of the sorted, filtered set.
              query = query.Skip(args.Skip.Value);
          }

          if (args.Top.HasValue)
          {
              query = query.Take(args.Top.Value);
          }
   
          return new (recordCount, Mapper.MapToDto(await query.AsNoTracking().ToListAsync(cancellationToken)));
      
    }


    public async ValueTask<Either<StatusDto, string>> CreateFromGrid(StatusDto dto, CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);
        // A right-side result from validation is a message that goes back to the caller, and
        // nothing is saved.
        var model = Mapper.MapToModel(dto);

        var validationResult = await ValidateBeforeSave(model, cancellationToken);
        if (validationResult.IsRight)
        {
            return validationResult.RightOrDefault("");
        }

        await context.AddAsync(model, cancellationToken);
        await context.SaveChangesAsync(cancellationToken);

        // The entity is mapped back after saving, so values the store set during the save, such as
        // a generated key, reach the caller.
        return Mapper.MapToDto(model);
    }

    public async ValueTask<Either<StatusDto, string>> UpdateFromGrid(StatusDto dto, CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);
        var model = Mapper.MapToModel(dto);

        var validationResult = await ValidateBeforeUpdate(model, cancellationToken);
        if (validationResult.IsRight)
        {
            return validationResult.RightOrDefault("");
        }

        // Update attaches the mapped entity and marks it as modified, so its values are written
        // over the stored row.
        context.Update(model);
        await context.SaveChangesAsync(cancellationToken);

        return Mapper.MapToDto(model);
    }

    public async ValueTask<Either<bool, string>> DeleteFromGrid(StatusDto dto, CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);
        var model = await context.Statuses.FindAsync(new object[] { dto.Id }, cancellationToken);
        // A record that is already gone counts as a successful delete.
        if (model is null)
            return true;

        var validationResult = await ValidateBeforeDelete(model, cancellationToken);
        if (validationResult.IsRight)
        {
            return validationResult.RightOrDefault("");
        }
        context.Remove(model);
        await context.SaveChangesAsync(cancellationToken);
        return true;
    }


    public async ValueTask<List<StatusDto>> GetStatusesForComboBox(CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);

        // Only Id, Name and Positive are filled in, which is enough for the combo box; the list is
        // ordered by Index.
        return await context.Set<Status>().OrderBy(f => f.Index).Select(t => new StatusDto()
        {
            Id = t.Id,
            Name = t.Name,
            Positive = t.Positive
        }).ToListAsync(cancellationToken);
    }
}

/*
 * Serves transport-model records to a grid UI. It supports filtered, sorted and paged reads,
 * create, update and delete from grid DTOs, and a slim list for combo boxes. Each method opens its
 * own context from the factory and disposes it in finally. A caught exception is stored and
 * rethrown only after disposal. Create and update map the DTO to an entity and run a uniqueness
 * check before saving; in each Either, the left value is success and a right string is a
 * user-facing error that skips the save.
 */
#region

using System.Runtime.ExceptionServices;
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Enums;
using Accreditation.Core.Models;
using Accreditation.Core.Extensions;
using EasyMonads;
using Microsoft.EntityFrameworkCore;
using Radzen;

#endregion

namespace Accreditation.Core.Services;

public class TransportModelService : BaseService<TransportModel, TransportModelDto>
{
    public TransportModelService(IDbContextFactory<AccreditationContext> contextFactory,
        IMapper<TransportModel, TransportModelDto> mapper) : base(contextFactory, mapper)
    {
    }

    /// <summary>
    /// Returns the total number of filtered rows together with only the requested page. For
    /// example, 45 matches with Skip 20 and Top 10 give (45, 10 DTOs).
    /// </summary>
    public async ValueTask<(int, List<TransportModelDto>)> GetFiltered(LoadDataArgs args, string searchString,
        CancellationToken cancellationToken = default)
    {
        AccreditationContext? context = null;
        Exception? thrownException = null;
        (int, List<TransportModelDto>) result = default;

        try
        {
            context = await GetDbContextAsync(cancellationToken);
            var query = context.TransportModels
                .AsQueryable();

            // The search text goes through EscapeLike, and the patterns below use '^' as the LIKE
            // escape character, so the two must agree. A null or blank search leaves the query
            // unfiltered. The Id match uses Contains, so "12" also finds Id 112.
            searchString = searchString?.EscapeLike();
            if (!string.IsNullOrWhiteSpace(searchString))
                query = query.Where(c => c.Id.ToString().Contains(searchString) ||
                                         EF.Functions.Like(c.Name, string.Format("%{0}%", searchString), "^") ||
                                         EF.Functions.Like(c.TransportManufacturer.Name,
                                             string.Format("%{0}%", searchString), "^"));

            // Only the first sort descriptor is used. The keys are grid column names (TypeString,
            // ClassString) mapped to entity columns. Any order other than Ascending sorts
            // descending. An unknown key leaves the query unordered.
            var sorting = args.Sorts.FirstOrDefault();
            if (sorting != null)
                query = sorting.Property switch
                {
                    "Id" when sorting.SortOrder != SortOrder.Ascending => query.OrderByDescending(s => s.Id),
                    "Name" when sorting.SortOrder != SortOrder.Ascending => query.OrderByDescending(s => s.Name),
                    "TypeString" when sorting.SortOrder != SortOrder.Ascending => query.OrderByDescending(s => s.Type),
                    "ClassString" when sorting.SortOrder != SortOrder.Ascending => query.OrderByDescending(s => s.Class),
                    "TransportManufacturerName" when sorting.SortOrder != SortOrder.Ascending => query
                        .OrderByDescending(s => s.TransportManufacturer.Name),

                    "Id" => query.OrderBy(s => s.Id),
                    "Name" => query.OrderBy(s => s.Name),
                    "TypeString" => query.OrderBy(s => s.Type),
                    "ClassString" => query.OrderBy(s => s.Class),
                    "TransportManufacturerName" => query.OrderBy(s => s.TransportManufacturer.Name),
                    _ => query
                };

            // Counting happens before Skip and Take so the total reflects every filtered row, not
            // just the page.
            var count = await query.CountAsync(cancellationToken);
            if (args.Skip.HasValue)
                query = query.Skip(args.Skip.Value);

            if (args.Top.HasValue)
                query = query.Take(args.Top.Value);

            // The manufacturer is included only for the rows of the page. AsNoTracking fits
            // because the entities are only mapped and discarded.
            var transportModels = await query
                .AsNoTracking()
                .Include(m => m.TransportManufacturer)
                .ToListAsync(cancellationToken);

            result = (count, Mapper.MapToDto(transportModels));
        }
        catch (Exception e)
        {
            thrownException = e;
        }
        finally
        {
            if (context != null) await context.DisposeAsync();
        }

        // Rethrowing through ExceptionDispatchInfo after the context is disposed keeps the
        // original stack trace.
        if (thrownException != null)
            ExceptionDispatchInfo.Capture(thrownException).Throw();

        return result;
    }

    /// <summary>
    /// The save hook is just the uniqueness rule. Each call opens its own context.
    /// </summary>
    public override async ValueTask<Either<bool, string>> ValidateBeforeSave(TransportModel model,
        CancellationToken cancellationToken = default)
    {
        return await CheckUnique(model, cancellationToken);
    }

    /// <summary>
    /// Adds a new model built from a grid DTO and returns the saved entity mapped back, with any
    /// database-generated values.
    /// </summary>
    public async ValueTask<Either<TransportModelDto, string>> CreateFromGrid(TransportModelDto dto,
        CancellationToken cancellationToken = default)
    {
        AccreditationContext? context = null;
        Exception? thrownException = null;
        Either<TransportModelDto, string> result = default!;

        try
        {
            context = await GetDbContextAsync(cancellationToken);
            var model = Mapper.MapToModel(dto);

            var validationResult = await ValidateBeforeSave(model, cancellationToken);
            // Returning from inside try still runs finally, so the context is disposed. The error
            // string converts to the right side of the result.
            if (validationResult.IsRight) return validationResult.RightOrDefault(string.Empty);

            await context.AddAsync(model, cancellationToken);
            await context.SaveChangesAsync(cancellationToken);
            result = Mapper.MapToDto(model);
        }
        catch (Exception e)
        {
            thrownException = e;
        }
        finally
        {
            if (context != null) await context.DisposeAsync();
        }

        if (thrownException != null)
            ExceptionDispatchInfo.Capture(thrownException).Throw();

        return result;
    }

    public override async ValueTask<Either<bool, string>> ValidateBeforeUpdate(TransportModel model,
        CancellationToken cancellationToken = default)
    {
        return await CheckUnique(model, cancellationToken);
    }

    public async ValueTask<Either<TransportModelDto, string>> UpdateFromGrid(TransportModelDto dto,
        CancellationToken cancellationToken = default)
    {
        AccreditationContext? context = null;
        Exception? thrownException = null;
        Either<TransportModelDto, string> result = default!;

        try
        {
            context = await GetDbContextAsync(cancellationToken);
            var model = Mapper.MapToModel(dto);

            var validationResult = await ValidateBeforeUpdate(model, cancellationToken);
            if (validationResult.IsRight) return validationResult.RightOrDefault(string.Empty);

            // Update attaches the mapped entity as modified, so every mapped column is written,
            // not only changed ones.
            context.Update(model);
            await context.SaveChangesAsync(cancellationToken);

            result = Mapper.MapToDto(model);
        }
        catch (Exception e)
        {
            thrownException = e;
        }
        finally
        {
            if (context != null) await context.DisposeAsync();
        }

        if (thrownException != null)
            ExceptionDispatchInfo.Capture(thrownException).Throw();

        return result;
    }

    /// <summary>
    /// Deletes by the DTO's Id. A row that is already gone counts as success, so repeated deletes
    /// return true.
    /// </summary>
    public async ValueTask<Either<bool, string>> DeleteFromGrid(TransportModelDto dto,
        CancellationToken cancellationToken = default)
    {
        AccreditationContext? context = null;
        Exception? thrownException = null;
        Either<bool, string> result = default!;
        try
        {
            context = await GetDbContextAsync(cancellationToken);
            var model = await context.TransportModels.FindAsync([dto.Id], cancellationToken);
            if (model is null) return true;
            // The row is loaded first so the base delete hook sees the stored entity, not the DTO.
            var validationResult = await ValidateBeforeDelete(model, cancellationToken);
            if (validationResult.IsRight) return validationResult.RightOrDefault(string.Empty);
            context.Remove(model);
            await context.SaveChangesAsync(cancellationToken);
            result = true;
        }
        catch (Exception e)
        {
            thrownException = e;
        }
        finally
        {
            if (context != null) await context.DisposeAsync();
        }

        if (thrownException != null)
            ExceptionDispatchInfo.Capture(thrownException).Throw();

        return result;
    }

    /// <summary>
    /// A duplicate is another row with the same Name, Type and manufacturer. Excluding the model's
    /// own Id lets an update that keeps its values pass. For example, editing Id 5 without changes
    /// finds no other row. A second row with those values makes the check fail.
    /// </summary>
    private async ValueTask<Either<bool, string>> CheckUnique(TransportModel model,
        CancellationToken cancellationToken = default)
    {
        AccreditationContext? context = null;
        Exception? thrownException = null;
        Either<bool, string> result = default!;
        try
        {
            context = await GetDbContextAsync(cancellationToken);
            var sample =
                await context
                    .TransportModels
                    .FirstOrDefaultAsync(
                        g => g.Name == model.Name
                             && g.Type == model.Type
                             && g.TransportManufacturerId == model.TransportManufacturerId
                             && g.Id != model.Id, cancellationToken);
            // The message, in Russian, includes the Id of the clashing row so the user can find
            // it. It becomes the right, error, side of the result.
            if (sample != null) return $"Такая модель ТС уже добавлена в систему (id = {sample.Id})";
            result = true;
        }
        catch (Exception e)
        {
            thrownException = e;
        }
        finally
        {
            if (context != null)
                await context.DisposeAsync();
        }

        if (thrownException != null)
            ExceptionDispatchInfo.Capture(thrownException).Throw();

        return result;
    }

    /// <summary>
    /// Projects only Id, Name and manufacturer Id, so no other columns or navigation data are
    /// loaded. Sorting by name happens in memory after the query.
    /// </summary>
    public async ValueTask<List<TransportModelDto>> GetForComboBoxFull(CancellationToken cancellationToken = default)
    {
        AccreditationContext? context = null;
        Exception? thrownException = null;
        List<TransportModelDto> result = default!;
        try
        {
            context = await GetDbContextAsync(cancellationToken);
            var dtos = await context.Set<TransportModel>()
                .Select(t => new TransportModelDto
                {
                    Id = t.Id,
                    Name = t.Name,
                    TransportManufacturerId = t.TransportManufacturerId
                })
                .ToListAsync(cancellationToken);
            result = dtos.OrderBy(c => c.Name).ToList();
        }
        catch (Exception e)
        {
            thrownException = e;
        }
        finally
        {
            if (context != null)
                await context.DisposeAsync();
        }

        if (thrownException != null)
            ExceptionDispatchInfo.Capture(thrownException).Throw();

        return result;
    }
}

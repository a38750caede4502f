/*
 * Serves a Radzen grid of HTML colors: it filters, sorts and pages the list, and creates, updates
 * or deletes rows from grid DTOs. Each public method opens its own context from the factory and
 * disposes it in a finally block. Create and update map the DTO to a model and run a
 * name-uniqueness check before saving; that check opens a separate context. Results use Either:
 * the Left side carries the DTO or true on success, and the Right side carries an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Accreditation.Core.Extensions;
using EasyMonads;
using Microsoft.EntityFrameworkCore;
using Radzen;

namespace Accreditation.Core.Services;

public class HtmlColorService(
    IDbContextFactory<AccreditationContext> contextFactory,
    IMapper<HtmlColor, HtmlColorDto> mapper
) : BaseService<HtmlColor, HtmlColorDto>(contextFactory, mapper)
{
    /// <summary>
    /// Returns the number of rows that match the search before paging, together with the mapped
    /// rows of the requested page.
    /// </summary>
    public async ValueTask<(int count, List<HtmlColorDto> items)> GetFiltered(
        LoadDataArgs args,
        string searchString,
        CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);

        try
        {
            IQueryable<HtmlColor> query = context.HtmlColors.AsQueryable();

            // The `?.` keeps a null search as null, so a null or whitespace-only search adds no
            // filter. The escaped text is then used with "^" declared as the LIKE escape
            // character.
            searchString = searchString?.EscapeLike();
            // A row matches when the text form of its Id contains the term or its Name contains it
            // anywhere.
            if (!string.IsNullOrWhiteSpace(searchString))
                query = query.Where(c =>
                    c.Id.ToString().Contains(searchString) ||
                    EF.Functions.Like(c.Name, $"%{searchString}%", "^")
                );

            // Only the first grid sort is applied. An unknown property or no sort leaves the query
            // order unchanged.
            var sort = args.Sorts.FirstOrDefault();
            if (sort != null)
            {
                query = sort.Property switch
                {
                    nameof(HtmlColorDto.Id) when sort.SortOrder == SortOrder.Ascending => query.OrderBy(s => s.Id),
                    nameof(HtmlColorDto.Id) => query.OrderByDescending(s => s.Id),
                    nameof(HtmlColorDto.Name) when sort.SortOrder == SortOrder.Ascending => query.OrderBy(s => s.Name),
                    nameof(HtmlColorDto.Name) => query.OrderByDescending(s => s.Name),
                    _ => query
                };
            }

            // The count is taken before Skip and Take, so the grid gets the total. For example,
            // with 45 matches, Skip 20 and Top 10, the count is 45 and 10 items come back.
            var count = await query.CountAsync(cancellationToken);

            if (args.Skip.HasValue)
                query = query.Skip(args.Skip.Value);

            if (args.Top.HasValue)
                query = query.Take(args.Top.Value);

            // No tracking is needed because the rows are only mapped and never saved through this
            // context.
            var items = await query.AsNoTracking().ToListAsync(cancellationToken);

            return (count, items: Mapper.MapToDto(items));
        }
        finally
        {
            if (context != null)
                await context.DisposeAsync();
        }
    }

    public async ValueTask<Either<HtmlColorDto, string>> CreateFromGrid(
        HtmlColorDto dto,
        CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);

        try
        {
            var model = Mapper.MapToModel(dto);

            // A Right result means a row with the same name exists, so the message is returned and
            // nothing is added.
            var checkUnique = await ValidateBeforeSave(model, cancellationToken);
            if (checkUnique.IsRight)
                return checkUnique.RightOrDefault(string.Empty);

            await context.AddAsync(model, cancellationToken);
            await context.SaveChangesAsync(cancellationToken);

            // The model is mapped back after saving, so the returned DTO reflects the tracked
            // entity's state after the save.
            return Mapper.MapToDto(model);
        }
        finally
        {
            if (context != null)
                await context.DisposeAsync();
        }
    }

    public async ValueTask<Either<HtmlColorDto, string>> UpdateFromGrid(
        HtmlColorDto dto,
        CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);

        try
        {
            var model = Mapper.MapToModel(dto);
            var checkUnique = await ValidateBeforeUpdate(model, cancellationToken);
            if (checkUnique.IsRight)
                return checkUnique.RightOrDefault(string.Empty);

            // Update attaches the detached model and marks all its properties as modified, so
            // every mapped column is written.
            context.Update(model);
            await context.SaveChangesAsync(cancellationToken);

            return Mapper.MapToDto(model);
        }
        finally
        {
            if (context != null)
                await context.DisposeAsync();
        }
    }

    public async ValueTask<Either<bool, string>> DeleteFromGrid(
        HtmlColorDto dto,
        CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);

        try
        {
            // A missing row counts as success, so deleting an already deleted color returns true.
            var model = await context.HtmlColors.FindAsync([dto.Id], cancellationToken: cancellationToken);
            if (model == null) return true;

            // If the base delete check returns a message, that message is returned and the row is
            // kept.
            var check = await ValidateBeforeDelete(model, cancellationToken);
            if (check.IsRight)
                return check.RightOrDefault(string.Empty);

            context.Remove(model);
            await context.SaveChangesAsync(cancellationToken);

            return true;
        }
        finally
        {
            if (context != null)
                await context.DisposeAsync();
        }
    }

    public override async ValueTask<Either<bool, string>> ValidateBeforeSave(HtmlColor model,
        CancellationToken cancellationToken = default)
    {
        return await CheckUnique(model, cancellationToken);
    }

    public override async ValueTask<Either<bool, string>> ValidateBeforeUpdate(HtmlColor model,
        CancellationToken cancellationToken = default)
    {
        return await CheckUnique(model, cancellationToken);
    }

    /// <summary>
    /// Finds another row with the same Name but a different Id. If row 7 is "Red", updating row 5
    /// to "Red" returns a message with id = 7, while row 7 itself can keep "Red".
    /// </summary>
    private async ValueTask<Either<bool, string>> CheckUnique(
        HtmlColor model,
        CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);

        try
        {
            var dbModel = await context.HtmlColors
                .FirstOrDefaultAsync(
                    g => g.Name == model.Name && g.Id != model.Id,
                    cancellationToken);
            if (dbModel != null)
                return $"Цвет с таким названием уже добавлен в систему (id = {dbModel.Id})";

            return true;
        }
        finally
        {
            if (context != null)
                await context.DisposeAsync();
        }
    }
}

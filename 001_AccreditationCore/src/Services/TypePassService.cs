/*
 * Serves type-pass records to grid and combo-box views: it reads them with filtering, sorting and
 * paging, and creates, updates or deletes them from grid DTOs. Each method opens its own context
 * from the factory and disposes it before returning. Mutating methods return an Either: the left
 * side is the result, and the right side is a message from the base class's validation hooks. When
 * the hook yields a message, the method returns it and nothing is saved.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Accreditation.Core.Extensions;
using EasyMonads;
using Microsoft.EntityFrameworkCore;
using Radzen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Accreditation.Core.Services
{
    public class TypePassService(
        IDbContextFactory<AccreditationContext> contextFactory,
        IMapper<TypePass, TypePassDto> mapper
    ) : BaseService<TypePass, TypePassDto>(contextFactory, mapper)
    {
        /// <summary>
        /// Returns the number of rows that match the filters before paging, together with the
        /// requested page mapped to DTOs.
        /// </summary>
        public async ValueTask<(int Count, List<TypePassDto> Items)> GetFiltered(LoadDataArgs args, string searchString, int? initiatorId,
            CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);

            var count = 0;
            var items = new List<TypePassDto>() { };

            try
            {
                var query = context.TypePasses.AsQueryable();

                if (initiatorId.HasValue)
                {
                    // Keeps only types that have at least one quota-type-pass link belonging to
                    // this initiator.
                    query = query.Where(g => g.QuotaTypePasses.Any(h => h.InitiatorId == initiatorId));
                }

                // A null search stays null and skips the text filter; otherwise the escaped text
                // is matched with '^' as the LIKE escape character.
                searchString = searchString?.EscapeLike();
                if (!string.IsNullOrWhiteSpace(searchString))
                {
                    // The Id is matched as a substring of its text form, so a search for "12" also
                    // matches Id 112.
                    query = query.Where(c => c.Id.ToString().Contains(searchString) || EF.Functions.Like(c.Name, string.Format("%{0}%", searchString), "^") || EF.Functions.Like(c.Description, string.Format("%{0}%", searchString), "^"));
                }

                // Only the first sort descriptor is applied, and a property outside these three
                // cases leaves the order unchanged.
                var firstSortDescriptor = args.Sorts.FirstOrDefault();

                if (firstSortDescriptor != null)
                {
                    query = firstSortDescriptor.Property switch
                    {
                        nameof(TypePass.Id) => firstSortDescriptor.SortOrder != SortOrder.Ascending ? query.OrderByDescending(s => s.Id) : query.OrderBy(s => s.Id),
                        nameof(TypePass.Name) => firstSortDescriptor.SortOrder != SortOrder.Ascending ? query.OrderByDescending(s => s.Name) : query.OrderBy(s => s.Name),
                        nameof(TypePass.Description) => firstSortDescriptor.SortOrder != SortOrder.Ascending ? query.OrderByDescending(s => s.Description) : query.OrderBy(s => s.Description),
                        _ => query
                    };
                }

                // Counting before Skip/Take gives the pager the full total; for example, 45
                // matches with Skip 20 and Top 10 returns count 45 and 10 items.
                count = await query.CountAsync(cancellationToken);

                if (args.Skip.HasValue)
                    query = query.Skip(args.Skip.Value);

                if (args.Top.HasValue)
                    query = query.Take(args.Top.Value);

                // No tracking is needed because the entities are only mapped to DTOs and then
                // discarded.
                var result = await query.AsNoTracking().ToListAsync(cancellationToken);
                items = Mapper.MapToDto(result);
            }
            finally
            {
                // Runs even when the query throws, so the factory-created context is always
                // released.
                if (context is not null)
                {
                    await context.DisposeAsync();
                }
            }

            return (count, items);
        }

        /// <summary>
        /// Validation runs on the mapped model before it is added.
        /// </summary>
        public async ValueTask<Either<TypePassDto, string>> CreateFromGrid(TypePassDto dto, CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);

            try
            {
                var model = Mapper.MapToModel(dto);

                var validateResult = await ValidateBeforeSave(model, cancellationToken);
                if (validateResult.IsRight)
                    return validateResult.RightOrDefault(string.Empty);

                await context.AddAsync(model, cancellationToken);
                await context.SaveChangesAsync(cancellationToken);

                // Mapping after SaveChanges puts any key values the store generated during the
                // save into the returned DTO.
                return Mapper.MapToDto(model);
            }
            finally
            {
                if (context is not null)
                {
                    await context.DisposeAsync();
                }
            }
        }

        public async ValueTask<Either<TypePassDto, string>> UpdateFromGrid(TypePassDto dto, CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);

            try
            {
                var model = Mapper.MapToModel(dto);

                var validateResult = await ValidateBeforeUpdate(model, cancellationToken);
                if (validateResult.IsRight)
                    return validateResult.RightOrDefault(string.Empty);

                // Update attaches the detached model and marks it modified, so the whole row is
                // written from the DTO's values.
                context.Update(model);
                await context.SaveChangesAsync(cancellationToken);

                return Mapper.MapToDto(model);
            }
            finally
            {
                if (context is not null)
                {
                    await context.DisposeAsync();
                }
            }
        }

        public async ValueTask<Either<bool, string>> DeleteFromGrid(TypePassDto dto, CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);

            try
            {
                // A missing row counts as a successful delete, so deleting the same record twice
                // still returns true.
                var model = await context.TypePasses.FindAsync(new object[] { dto.Id }, cancellationToken);
                if (model == null)
                    return true;

                var validateResult = await ValidateBeforeDelete(model, cancellationToken);
                if (validateResult.IsRight)
                    return validateResult.RightOrDefault(string.Empty);

                context.Remove(model);
                await context.SaveChangesAsync(cancellationToken);

                return true;
            }
            finally
            {
                if (context is not null)
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Loads every type as an id/name pair; the list is narrowed only when limited is true and
        /// an initiator is given.
        /// </summary>
        public async ValueTask<List<ComboBoxDto>> GetForComboBox(
            bool limited = false,
            int? initiatorId = null,
            CancellationToken cancellationToken = default)
        {
            await using var context = await GetDbContextAsync(cancellationToken);

            var items = await context.Set<TypePass>()
                .Select(t => new ComboBoxDto { Id = t.Id, Name = t.Name })
                .ToListAsync(cancellationToken);

            if (limited && initiatorId.HasValue)
            {
                // This restriction uses the initiator's quotas, not the quota-type-pass links that
                // GetFiltered uses, and it filters the loaded list in memory.
                var quotas = await (from g in context.Quotas where g.InitiatorId == initiatorId select g.TypePassId)
                    .ToListAsync(cancellationToken);
                items = items.Where(g => quotas.Contains(g.Id)).ToList();
            }
            // Sorting by name happens in memory after any restriction.
            return items.OrderBy(i => i.Name).ToList();
        }
    }
}

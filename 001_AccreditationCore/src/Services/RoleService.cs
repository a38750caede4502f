/*
 * Serves a data grid of roles: it lists them with an optional text filter, a single-column sort
 * and paging, and it creates, updates and deletes them. Each call opens its own context from the
 * base service's factory. Writes run the matching base validation first and return its message
 * instead of saving when validation yields a Right value.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Accreditation.Core.Extensions;
using EasyMonads;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Radzen;

namespace Accreditation.Core.Services;

public class RoleService(
    IDbContextFactory<AccreditationContext> contextFactory,
    IMapper<Role, RoleDto> mapper
) : BaseService<Role, RoleDto>(contextFactory, mapper)
{
    /// <summary>
    /// Returns the count of all filtered rows together with one mapped page. For example, with 45
    /// matches, Skip 20 and Top 10, it returns (45, rows 21 to 30).
    /// </summary>
    public async ValueTask<(int Total, List<RoleDto> Data)> GetFiltered(
        LoadDataArgs args,
        string searchString,
        CancellationToken cancellationToken = default
    )
    {
        await using AccreditationContext context = await GetDbContextAsync(cancellationToken);

        IQueryable<Role> query = context.Roles.AsQueryable();

        // Filter
        searchString = searchString?.EscapeLike();
        // A null search string stays null after escaping, so null, empty or blank input adds no
        // filter.
        if (!string.IsNullOrWhiteSpace(searchString))
        {
            // Matches a role when its id as text contains the search string, or its name contains
            // it. "^" is the LIKE escape character, so any % or _ it holds matches as typed.
            query = query.Where(
                c => c.Id.ToString().Contains(searchString) || EF.Functions.Like(c.Name, $"%{searchString}%", "^")
            );
        }

        // Order
        SortDescriptor? sort = args.Sorts.FirstOrDefault();
        // Only the first sort descriptor is used. Any property other than Id or Name leaves the
        // order unchanged.
        if (sort is not null)
        {
            string column = sort.Property;
            query = column switch
            {
                nameof(Role.Id) when sort.SortOrder == SortOrder.Ascending =>
                    query.OrderBy(s => s.Id),
                nameof(Role.Id) => query.OrderByDescending(s => s.Id),

                nameof(Role.Name) when sort.SortOrder == SortOrder.Ascending =>
                    query.OrderBy(s => s.Name),
                nameof(Role.Name) => query.OrderByDescending(s => s.Name),

                _ => query
            };
        }

        // Pagination
        int total = await query.CountAsync(cancellationToken);

        // Paging is applied after counting, so the total covers every match rather than only the
        // returned page.
        if (args.Skip != null)
        {
            query = query.Skip(args.Skip.Value);
        }

        if (args.Top != null)
        {
            query = query.Take(args.Top.Value);
        }

        // The entities are only mapped to DTOs, so change tracking is switched off.
        List<Role> data = await query.AsNoTracking().ToListAsync(cancellationToken);

        return (total, Mapper.MapToDto(data));
    }

    public async ValueTask<Either<RoleDto, string>> CreateFromGrid(
        RoleDto dto,
        CancellationToken cancellationToken = default
    )
    {
        await using AccreditationContext context = await GetDbContextAsync(cancellationToken);

        Role model = Mapper.MapToModel(dto);

        // A Right value holds a validation message, which is returned in place of the DTO. A Left
        // value lets the save go ahead.
        Either<bool, string> validationResult = await ValidateBeforeSave(model, cancellationToken);
        if (validationResult.IsRight)
        {
            return validationResult.RightOrDefault(string.Empty);
        }

        await context.AddAsync(model, cancellationToken);
        await context.SaveChangesAsync(cancellationToken);
        return Mapper.MapToDto(model);
    }

    public async ValueTask<Either<RoleDto, string>> UpdateFromGrid(
        RoleDto dto,
        CancellationToken cancellationToken = default
    )
    {
        await using AccreditationContext context = await GetDbContextAsync(cancellationToken);

        Role model = Mapper.MapToModel(dto);

        Either<bool, string> validationResult = await ValidateBeforeUpdate(model, cancellationToken);
        if (validationResult.IsRight)
        {
            return validationResult.RightOrDefault(string.Empty);
        }

        // Update attaches the mapped model and marks it modified, so it is written by key without
        // loading the stored row first.
        context.Update(model);
        await context.SaveChangesAsync(cancellationToken);

        return Mapper.MapToDto(model);
    }

    public async ValueTask<Either<bool, string>> DeleteFromGrid(
        RoleDto dto,
        CancellationToken cancellationToken = default
    )
    {
        await using AccreditationContext context = await GetDbContextAsync(cancellationToken);

        // The role is looked up by primary key.
        Role? model = await context.Roles.FindAsync(new object[] { dto.Id }, cancellationToken);
        if (model is null)
        {
            // A role that is already gone counts as a successful delete.
            return true;
        }

        // Delete validation runs against the stored entity rather than the DTO sent from the grid.
        Either<bool, string> validationResult = await ValidateBeforeDelete(model, cancellationToken);
        if (validationResult.IsRight)
        {
            return validationResult.RightOrDefault(string.Empty);
        }

        context.Remove(model);
        await context.SaveChangesAsync(cancellationToken);
        return true;
    }
}

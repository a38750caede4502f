/*
 * Provides a searchable, sortable, paged listing of transport manufacturers, plus create, update
 * and delete calls driven from a grid, on top of a base service that supplies the context factory
 * and mapper. Each method that reads or writes data opens its own context and disposes it in a
 * finally block, so no context outlives a call. Create and update map the DTO to a model and run a
 * name-uniqueness check before saving. Validation results use Either: a Right value holds an error
 * message, which is returned instead of saving.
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

public class TransportManufacturerService : BaseService<TransportManufacturer, TransportManufacturerDto> {
	public TransportManufacturerService(IDbContextFactory<AccreditationContext> contextFactory,
		IMapper<TransportManufacturer, TransportManufacturerDto> mapper) : base(contextFactory, mapper) { }

	public async ValueTask<(int, List<TransportManufacturerDto>)> GetFiltered(LoadDataArgs args, string searchString,
		CancellationToken cancellationToken = new()) {
		var context = await GetDbContextAsync(cancellationToken);
		try {
			var queryable = context.TransportManufacturers.AsQueryable();
			// A null search string stays null and skips the filter. The escaped text is matched
			// with "^" as the LIKE escape character, so the escaping and that character must
			// agree.
			searchString = searchString?.EscapeLike();
			if (!string.IsNullOrWhiteSpace(searchString)) {
				// The Id is matched as a substring of its text form. For example, searching "12"
				// matches ids 12, 112 and 1205.
				queryable = queryable
					.Where(c => c.Id.ToString().Contains(searchString)
					            || EF.Functions.Like(c.Name, string.Format("%{0}%", searchString), "^"));
			}

			// Only the first sort descriptor is applied. A property other than Id or Name leaves
			// the query unordered.
			var sortDescriptor = args.Sorts.FirstOrDefault();
			if (sortDescriptor is not null) {
				var property = sortDescriptor.Property;
				queryable = property switch {
					nameof(TransportManufacturerDto.Id) => sortDescriptor.SortOrder != SortOrder.Ascending
						? queryable.OrderByDescending(s => s.Id)
						: queryable.OrderBy(s => s.Id),
					nameof(TransportManufacturerDto.Name) => sortDescriptor.SortOrder != SortOrder.Ascending
						? queryable.OrderByDescending(s => s.Name)
						: queryable.OrderBy(s => s.Name),
					_ => queryable
				};
			}

			// The count is taken after filtering but before Skip/Take, so the pager gets the total
			// of all matching rows rather than the size of one page.
			var total = await queryable.CountAsync(cancellationToken);

			if (args.Skip.HasValue) {
				queryable = queryable.Skip(args.Skip.Value);
			}

			if (args.Top.HasValue) {
				queryable = queryable.Take(args.Top.Value);
			}

			// No tracking is needed, because the entities are only mapped to DTOs and never saved
			// through this context.
			return (total, Mapper.MapToDto(await queryable.AsNoTracking().ToListAsync(cancellationToken)));
		} finally {
			await context.DisposeAsync();
		}
	}

	public override async ValueTask<Either<bool, string>> ValidateBeforeSave(TransportManufacturer model, CancellationToken cancellationToken = new()) {
		return await CheckUnique(model, cancellationToken);
	}

	public async ValueTask<Either<TransportManufacturerDto, string>> CreateFromGrid(TransportManufacturerDto dto, CancellationToken cancellationToken = new()) {
		var context = await GetDbContextAsync(cancellationToken);
		try {
			var model = Mapper.MapToModel(dto);
			var validationResult = await ValidateBeforeSave(model, cancellationToken);

			// Right means validation failed, so the message goes back to the grid and nothing is
			// added.
			if (validationResult.IsRight)
				return validationResult.RightOrDefault(string.Empty);

			await context.AddAsync(model, cancellationToken);
			await context.SaveChangesAsync(cancellationToken);
			return Mapper.MapToDto(model);
		} finally {
			await context.DisposeAsync();
		}
	}

	public override async ValueTask<Either<bool, string>> ValidateBeforeUpdate(TransportManufacturer model, CancellationToken cancellationToken = new()) {
		return await CheckUnique(model, cancellationToken);
	}

	public async ValueTask<Either<TransportManufacturerDto, string>> UpdateFromGrid(TransportManufacturerDto dto, CancellationToken cancellationToken = new()) {
		var context = await GetDbContextAsync(cancellationToken);
		try {
			var model = Mapper.MapToModel(dto);
			var validationResult = await ValidateBeforeUpdate(model, cancellationToken);
			if (validationResult.IsRight)
				return validationResult.RightOrDefault(string.Empty);

			// Update attaches the detached model mapped from the DTO and marks it modified, so all
			// its values are written for its Id.
			context.Update(model);
			await context.SaveChangesAsync(cancellationToken);

			return Mapper.MapToDto(model);
		} finally {
			await context.DisposeAsync();
		}
	}

	public async ValueTask<Either<bool, string>> DeleteFromGrid(TransportManufacturerDto dto, CancellationToken cancellationToken = new()) {
		var context = await GetDbContextAsync(cancellationToken);
		try {
			var model = await context.TransportManufacturers.FindAsync(new object[] { dto.Id }, cancellationToken);
			// A record that is already gone counts as a successful delete.
			if (model is null)
				return true;

			var validationResult = await ValidateBeforeDelete(model, cancellationToken);
			if (validationResult.IsRight)
				return validationResult.RightOrDefault(string.Empty);

			context.Remove(model);
			await context.SaveChangesAsync(cancellationToken);

			return true;
		} finally {
			await context.DisposeAsync();
		}
	}

	private async ValueTask<Either<bool, string>> CheckUnique(TransportManufacturer model, CancellationToken cancellationToken = new()) {
		var context = await GetDbContextAsync(cancellationToken);
		try {
			var existed = await context.TransportManufacturers
				.FirstOrDefaultAsync(g => g.Name == model.Name && g.Id != model.Id, cancellationToken);
			if (existed is not null) {
				return $"Такая марка ТС уже добавлена в систему (id = {existed.Id})";
			}

			return true;
		} finally {
			await context.DisposeAsync();
		}
	}
}

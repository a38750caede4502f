/*
 * Generic base for entity services that creates AccreditationContext instances from a factory,
 * offers validation hooks that accept every model until overridden, and builds combo-box lists
 * from any entity set. Each context comes fresh from the factory, so whoever takes one from
 * GetDbContext must dispose it.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Interfaces;
using EasyMonads;
using Microsoft.EntityFrameworkCore;

namespace Accreditation.Core.Services;

public class BaseService<T, TDto>(IDbContextFactory<AccreditationContext> contextFactory, IMapper<T, TDto> mapper)
	where T : class, IHasId
	where TDto : BaseDto
{
	private readonly IDbContextFactory<AccreditationContext> _contextFactory = contextFactory;
	protected IMapper<T, TDto> Mapper { get; } = mapper;

	protected Task<AccreditationContext> GetDbContextAsync(CancellationToken cancellationToken = default)
		=> _contextFactory.CreateDbContextAsync(cancellationToken);

	protected AccreditationContext GetDbContext()
		=> _contextFactory.CreateDbContext();

	/// <summary>
	/// Defaults wrap true for save, update and delete; derived services override these to reject a
	/// model with a message.
	/// </summary>
	public virtual ValueTask<Either<bool, string>> ValidateBeforeSave(T model, CancellationToken cancellationToken = default) =>
		ValueTask.FromResult(Either<bool, string>.From(true));

	public virtual ValueTask<Either<bool, string>> ValidateBeforeUpdate(T model, CancellationToken cancellationToken = default) =>
		ValueTask.FromResult(Either<bool, string>.From(true));

	public virtual ValueTask<Either<bool, string>> ValidateBeforeDelete(T model, CancellationToken cancellationToken = default) =>
		ValueTask.FromResult(Either<bool, string>.From(true));

	public virtual async ValueTask<List<ComboBoxDto>> GetForComboBox(CancellationToken cancellationToken = default)
	{
		await using var context = await GetDbContextAsync(cancellationToken);
		// Entities implementing IHasName show their Name; others fall back to their Id as text.
		var list = await context.Set<T>().Select(t => new ComboBoxDto
		{
			Id = t.Id,
			Name = t is IHasName ? ((IHasName)t).Name : t.Id.ToString()
		}).ToListAsync(cancellationToken);

		// Sorting runs in memory on text, so fallback ids order as strings: "10" precedes "9".
		return [.. list.OrderBy(i => i.Name)];
	}
}

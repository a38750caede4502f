/*
 * Serves paged, searched and sorted lists of subjects to a grid, creates, updates and deletes
 * single subjects from grid edits, and supplies a combo box list. Each public method opens its own
 * database context from the factory and disposes it in a finally block, so no context or tracked
 * entity is shared between calls. Create and update check that the code and the name are unique
 * before saving. Failures come back as the string side of an Either rather than as exceptions.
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

/// <summary>
/// Mapping and context creation come from the base class, which this type extends with
/// subject-specific queries and uniqueness rules.
/// </summary>
public class SubjectService : BaseService<Subject, SubjectDto>
{
    public SubjectService(IDbContextFactory<AccreditationContext> contextFactory, IMapper<Subject, SubjectDto> mapper)
        : base(contextFactory, mapper) { }

    /// <summary>
    /// Returns the total number of matching rows together with one page of them as DTOs, so the
    /// grid can show page counts while loading only the visible rows.
    /// </summary>
    public async ValueTask<(int, List<SubjectDto>)> GetFiltered(LoadDataArgs args, string searchString, CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            IQueryable<Subject> query = context.Subjects.AsQueryable();

            searchString = searchString?.EscapeLike();
            if (!String.IsNullOrWhiteSpace(searchString))
            {
                // Id matches as a substring of its text form, so "12" also finds 112 and 120. The
                // other fields use LIKE with "^" as the escape character, so "%" and "_" typed by
                // the user match as typed.
                query = query.Where(c => c.Id.ToString()
                    .Contains(searchString) || EF.Functions.Like(c.Name, string.Format("%{0}%", searchString), "^")
                    || EF.Functions.Like(c.Code, string.Format("%{0}%", searchString), "^")
                    || EF.Functions.Like(c.FullName, string.Format("%{0}%", searchString), "^")
                    || EF.Functions.Like(c.Address, string.Format("%{0}%", searchString), "^")
                    || EF.Functions.Like(c.ContactPerson, string.Format("%{0}%", searchString), "^")
                    || EF.Functions.Like(c.ContactData, string.Format("%{0}%", searchString), "^"));
            }

            // Only the first requested sort is applied, so a multi-column sort from the grid sorts
            // by its first column alone.
            var sort = args.Sorts.FirstOrDefault();
            if (sort != null)
            {
                switch (sort.Property)
                {
                    case "Id":
                        query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Id) : query.OrderByDescending(s => s.Id);
                        break;
                    case "Name":
                        query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Name) : query.OrderByDescending(s => s.Name);
                        break;
                    case "Code":
                        query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Code) : query.OrderByDescending(s => s.Code);
                        break;
                    case "FullName":
                        query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.FullName) : query.OrderByDescending(s => s.FullName);
                        break;
                    case "Address":
                        query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Address) : query.OrderByDescending(s => s.Address);
                        break;
                    case "ContactPerson":
                        query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.ContactPerson) : query.OrderByDescending(s => s.ContactPerson);
                        break;
                    case "ContactData":
                        query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.ContactData) : query.OrderByDescending(s => s.ContactData);
                        break;
                    // A property name not listed above leaves the query in whatever order the
                    // database returns it.
                    default:
                        break;
                }
            }

            // The count is taken after filtering but before Skip and Take, so it gives the total
            // across all pages. For example, 53 matches with Skip 20 and Top 10 return 53 and ten
            // rows.
            var count = await query.CountAsync(cancellationToken);
            if (args.Skip != null)
                query = query.Skip(args.Skip.Value);

            if (args.Top != null)
                query = query.Take(args.Top.Value);

            // AsNoTracking fits here because these rows are only read and mapped, never saved
            // through this context.
            var queryResult = await query.AsNoTracking().ToListAsync(cancellationToken);
            return (count, Mapper.MapToDto(queryResult));
        }
        finally { await context.DisposeAsync(); }
    }

    /// <summary>
    /// Returns the saved subject as a DTO on success, or the validation message when the code or
    /// name is already taken.
    /// </summary>
    public async ValueTask<Either<SubjectDto, string>> CreateFromGrid(SubjectDto dto, CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            var model = Mapper.MapToModel(dto);

            // The check runs in a separate context inside CheckUnique, before the model is added
            // to this one.
            var validation = await ValidateBeforeSave(model, cancellationToken);
            if (validation.IsRight) return validation.RightOrDefault(String.Empty);

            await context.AddAsync(model, cancellationToken);
            await context.SaveChangesAsync(cancellationToken);

            // The DTO is mapped from the model after SaveChangesAsync, so it carries any values
            // the save filled in.
            return Mapper.MapToDto(model);
        }
        finally { await context.DisposeAsync(); }
    }

    /// <summary>
    /// Like CreateFromGrid, but it attaches the mapped model with Update, which marks every
    /// property as modified instead of loading the stored row first.
    /// </summary>
    public async ValueTask<Either<SubjectDto, string>> UpdateFromGrid(SubjectDto dto, CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            var model = Mapper.MapToModel(dto);

            var validation = await ValidateBeforeUpdate(model, cancellationToken);
            if (validation.IsRight) return validation.RightOrDefault(String.Empty);

            context.Update(model);
            await context.SaveChangesAsync(cancellationToken);
            return Mapper.MapToDto(model);
        }
        finally { await context.DisposeAsync(); }
    }

    /// <summary>
    /// Returns true both when the subject is removed and when no row with that Id exists. Returns a
    /// string when ValidateBeforeDelete rejects the removal.
    /// </summary>
    public async ValueTask<Either<bool, string>> DeleteFromGrid(SubjectDto dto, CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            var model = await context.Subjects.FindAsync([dto.Id], cancellationToken);
            if (model == null) return true;

            var validation = await ValidateBeforeDelete(model, cancellationToken);
            if (validation.IsRight) return validation.RightOrDefault(String.Empty);

            context.Remove(model);
            await context.SaveChangesAsync(cancellationToken);
            return true;
        }
        finally { await context.DisposeAsync(); }
    }

    public override async ValueTask<Either<bool, string>> ValidateBeforeSave(Subject model, CancellationToken cancellationToken = default)
    {
        return await CheckUnique(model, cancellationToken);
    }

    public override async ValueTask<Either<bool, string>> ValidateBeforeUpdate(Subject model, CancellationToken cancellationToken = default)
    {
        return await CheckUnique(model, cancellationToken);
    }

    /// <summary>
    /// Checks the code first and the name second, and returns the first clash it finds. The
    /// subject's own Id is excluded, so an update that keeps its code and name passes.
    /// </summary>
    private async ValueTask<Either<bool, string>> CheckUnique(Subject model, CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            // A null or empty code never clashes. If subject 5 has code "A1" and a new subject
            // with Id 0 also has "A1", the message names id = 5.
            var oldItem = await context.Subjects.FirstOrDefaultAsync(g => !String.IsNullOrEmpty(g.Code) && !String.IsNullOrEmpty(model.Code) && g.Code == model.Code && g.Id != model.Id, cancellationToken);
            if (oldItem != null) return $"Объект с таким кодом уже добавлен в систему (id = {oldItem.Id})";

            // This check is reached only when no code clash was found, so a model clashing on both
            // code and name reports only the code.
            oldItem = await context.Subjects.FirstOrDefaultAsync(g => !String.IsNullOrEmpty(g.Name) && !String.IsNullOrEmpty(model.Name) && g.Name == model.Name && g.Id != model.Id, cancellationToken);
            if (oldItem != null) return $"Объект с таким названием уже добавлен в систему (id = {oldItem.Id})";

            return true;
        }
        finally { await context.DisposeAsync(); }
    }

    /// <summary>
    /// Each combo box entry shows the code, a dash and the name. Code "07" and name "Lab" give "07
    /// - Lab".
    /// </summary>
    public override async ValueTask<List<ComboBoxDto>> GetForComboBox(CancellationToken cancellationToken = default)
    {
        var context = await GetDbContextAsync(cancellationToken);
        try
        {
            var result = (await context.Set<Subject>().Select(t => new ComboBoxDto
            {
                Id = t.Id,
                Name = $"{t.Code} - {t.Name}"
            }).ToListAsync(cancellationToken));

            // The sort runs in memory after loading, so it uses .NET string ordering rather than
            // the database collation.
            return result.OrderBy(i => i.Name).ToList();
        }
        finally { await context.DisposeAsync(); }
    }
}

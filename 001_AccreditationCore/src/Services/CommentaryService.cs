/*
 * Reads and creates ticket commentaries, opening a fresh database context for each call.
 * GetFiltered loads one ticket's comments, newest first, with author and ticket attached, and maps
 * them to DTOs. Create stamps the current user as author, validates the model and saves it only if
 * validation reports no error.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Accreditation.Core.Services.System;
using Accreditation.Core.ViewModels;
using EasyMonads;
using Microsoft.EntityFrameworkCore;

namespace Accreditation.Core.Services;

public class CommentaryService : BaseService<Commentary, CommentaryDto>
{
    private readonly SecurityService _securityService;

    public CommentaryService(IDbContextFactory<AccreditationContext> contextFactory, IMapper<Commentary, CommentaryDto> mapper, SecurityService securityService) : base(contextFactory, mapper)
    {
        _securityService = securityService;
    }

    public async ValueTask<List<CommentaryDto>> GetFiltered(CommentaryFilter filter, CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);

        // Only the filter's TechTicketId narrows the query, and the entities are loaded untracked
        // because they are only read.
        var commentaries = await context.Commentaries
                                        .Where(c => c.TechTicketId == filter.TechTicketId)
                                        .OrderByDescending(f => f.CreatedOn)
                                        .Include(m => m.CreatedBy)
                                        .Include(m => m.TechTicket)
                                        .AsNoTracking()
                                        .ToListAsync(cancellationToken);

        return Mapper.MapToDto(commentaries);
    }

    public async ValueTask<Either<CommentaryDto, string>> Create(CommentaryDto dto, CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);

        var model = Mapper.MapToModel(dto);

        var currentUser = await _securityService.GetCurrentUser(cancellationToken);
        // The author is set before validation, so the validation check sees it.
        model.CreatedById = currentUser.Id;

        var validationResult = await ValidateBeforeSave(model, cancellationToken);

        // A Right result carries the validation message, which is returned instead of a DTO, and
        // nothing is saved.
        if (validationResult.IsRight)
        {
            return validationResult.RightOrDefault(string.Empty);
        }

        // Set before saving, so the context holds the acting user while SaveChangesAsync runs.
        context.CurrentUser = currentUser;

        await context.AddAsync(model, cancellationToken);
        await context.SaveChangesAsync(cancellationToken);

        // Mapped after saving, so values EF Core fills in during the save, such as a generated
        // key, appear in the result.
        return Mapper.MapToDto(model);
    }
}

/*
 * Holds the database operations behind a support-ticket grid: a filtered, sorted, paged listing,
 * plus create, update and delete actions, and an email alert to the ticket's responsible user.
 * Each public method opens its own short-lived context from the factory. Results are returned as
 * Either values: the left side carries the result, and the right side carries a user-facing
 * message. Before saving or removing, each method runs the matching validation from the base
 * service and stops early if it yields a message. Listing results are narrowed to the caller's own
 * tickets unless the caller has the Admin or Service role.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Enums;
using Accreditation.Core.Extensions;
using Accreditation.Core.Models;
using Accreditation.Core.Services.System;
using Accreditation.Core.ViewModels;
using EasyMonads;
using Microsoft.EntityFrameworkCore;
using Radzen;
using SortOrder = Radzen.SortOrder;

namespace Accreditation.Core.Services;

/// <summary>
/// The security service supplies the current user for ownership filtering and for authorship on
/// create, and the email service sends the notice from SendEmailAboutSave.
/// </summary>
public class TechTicketService(
    IDbContextFactory<AccreditationContext> contextFactory,
    IMapper<TechTicket, TechTicketDto> mapper,
    SecurityService securityService,
    EmailService emailService)
    : BaseService<TechTicket, TechTicketDto>(contextFactory, mapper)
{
    private readonly SecurityService _securityService = securityService;
    private readonly EmailService _emailService = emailService;

    /// <summary>
    /// Returns the total number of matching rows before paging, together with the requested page
    /// mapped to DTOs, so the grid can show its page count.
    /// </summary>
    public async ValueTask<(int count, List<TechTicketDto> data)> GetFiltered(TechTicketFilter filter, CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);
        var query = context.TechTickets.AsQueryable();
        // A ticket id overrides the search text and status filters entirely, but the ownership
        // restriction further down still applies to it.
        if (filter.TicketId != null)
        {
            query = query.Where(t => t.Id == filter.TicketId.Value);
        }
        else
        {
            if (!string.IsNullOrWhiteSpace(filter.SearchString))
            {
                // Every LIKE below declares ^ as its escape character, so the trimmed, escaped
                // text is matched as a substring anywhere in the field.
                var searchString = filter.SearchString.Trim().EscapeLike();
                query = query.Where(c => 
                    c.Id.ToString().Contains(searchString) ||
                    c.CreatedOn.ToString().Contains(searchString) ||
                    EF.Functions.Like(c.Theme, $"%{searchString}%", "^") ||
                    EF.Functions.Like(c.Text, $"%{searchString}%", "^") ||
                    EF.Functions.Like(c.CreatedBy.Name, $"%{searchString}%", "^") ||
                    EF.Functions.Like(c.CreatedBy.FullName, $"%{searchString}%", "^") ||
                    EF.Functions.Like(c.Responsible.Name, $"%{searchString}%", "^") ||
                    EF.Functions.Like(c.Responsible.FullName, $"%{searchString}%", "^"));
            }
            // -1 means any status; any other value must equal the enum's integer value, e.g. 2
            // keeps only tickets whose Status casts to 2.
            if (filter.Status != -1)
            {
                query = query.Where(c => (int)c.Status == filter.Status);
            }
        }

        var user = await _securityService.GetCurrentUser(cancellationToken);
        if (user.NotHasRole([RoleEnum.Admin, RoleEnum.Service]))
        {
            query = query.Where(g => g.CreatedById == user.Id);
        }

        // Only the first grid sort is honoured; a property name not listed in the switch leaves
        // the query without an OrderBy.
        var sort = filter.GridArgs.Sorts.FirstOrDefault();
        if (sort != null)
        {
            switch (sort.Property)
            {
                case nameof(TechTicket.Id):
                    query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Id) : query.OrderByDescending(s => s.Id);
                    break;

                case nameof(TechTicket.CreatedOn):
                    query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.CreatedOn) : query.OrderByDescending(s => s.CreatedOn);
                    break;

                case nameof(TechTicket.Theme):
                    query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Theme) : query.OrderByDescending(s => s.Theme);
                    break;

                case nameof(TechTicket.Text):
                    query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Text) : query.OrderByDescending(s => s.Text);
                    break;

                case nameof(TechTicket.Status):
                    query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Status) : query.OrderByDescending(s => s.Status);
                    break;

                case "CreatedByName":
                    query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.CreatedBy.Name) : query.OrderByDescending(s => s.CreatedBy.Name);
                    break;

                case "ResponsibleName":
                    query = sort.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Responsible.Name) : query.OrderByDescending(s => s.Responsible.Name);
                    break;
            }
        }

        // Counted after filtering but before Skip/Take, so with 45 matches, Skip 20 and Top 10,
        // count is 45 and 10 rows are loaded.
        var count = await query.CountAsync(cancellationToken);
        if (filter.GridArgs.Skip.HasValue)
            query = query.Skip(filter.GridArgs.Skip.Value);
        if (filter.GridArgs.Top.HasValue)
            query = query.Take(filter.GridArgs.Top.Value);

        // The includes load the author and responsible user for the DTO's name columns, and no
        // tracking is needed because the rows are only read.
        var data = await query.Include(m => m.CreatedBy).Include(m => m.Responsible).AsNoTracking().ToListAsync(cancellationToken);

        return (count, Mapper.MapToDto(data));
    }

    public async ValueTask<Either<TechTicketDto, string>> CreateFromGrid(TechTicketDto dto, CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);

        var model = Mapper.MapToModel(dto);
        var user = await _securityService.GetCurrentUser(cancellationToken);
        // Authorship is taken from the current user rather than from the incoming DTO.
        model.CreatedById = user.Id;

        var createValidationResult = await ValidateBeforeSave(model, cancellationToken);
        // A right-hand value from validation is an error message, so it is returned in place of a
        // DTO.
        if (createValidationResult.IsRight)
        {
            return createValidationResult.RightOrDefault(string.Empty);
        }

        await context.AddAsync(model, cancellationToken);
        await context.SaveChangesAsync(cancellationToken);

        // No alert is sent when users assign a ticket to themselves; the send happens after
        // SaveChangesAsync, so the link uses the ticket's Id as saved.
        if (model.ResponsibleId != user.Id)
        {
            await SendEmailAboutSave(model, cancellationToken);
        }

        return Mapper.MapToDto(model);
    }

    public async ValueTask<Either<TechTicketDto, string>> UpdateFromGrid(TechTicketDto dto, CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);

        var model = await context.TechTickets.FindAsync([dto.Id], cancellationToken);
        // A ticket that no longer exists is reported with the same 'edited by another user'
        // message as a concurrency conflict.
        if (model is null)
        {
            return "Внимание! Внесенные изменения не сохранены. Обращение было отредактировано другим пользователем.";
        }

        // Copies the DTO onto the tracked entity, so SaveChangesAsync only writes the changes.
        Mapper.MapToModel(dto, model);

        var updateValidationResult = await ValidateBeforeUpdate(model, cancellationToken);
        if (updateValidationResult.IsRight)
        {
            return updateValidationResult.RightOrDefault(string.Empty);
        }

        // Prepares the tracked entity's concurrency values before saving, so a conflicting save
        // surfaces as the DbUpdateConcurrencyException caught below.
        context.ResetConcurrencyValues(model);
        try
        {
            await context.SaveChangesAsync(cancellationToken);
        }
        catch (DbUpdateConcurrencyException)
        {
            return "Внимание! Внесенные изменения не сохранены. Обращение было отредактировано другим пользователем.";
        }

        return Mapper.MapToDto(model);
    }

    public async ValueTask<Either<bool, string>> DeleteFromGrid(TechTicketDto dto,
        CancellationToken cancellationToken = default)
    {
        await using var context = await GetDbContextAsync(cancellationToken);

        var model = await context.TechTickets.FindAsync([dto.Id], cancellationToken);
        // A ticket that is already gone counts as a successful delete.
        if (model is null)
        {
            return true;
        }

        var validationResult = await ValidateBeforeDelete(model, cancellationToken);
        if (validationResult.IsRight)
        {
            return validationResult.RightOrDefault(string.Empty);
        }

        context.Remove(model);
        await context.SaveChangesAsync(cancellationToken);

        return true;
    }

    private async ValueTask SendEmailAboutSave(TechTicket ticket, CancellationToken cancellationToken = default)
    {
        // Uses a separate context from the caller's and projects only Email and RoleId, the fields
        // needed to build the message.
        await using var context = await GetDbContextAsync(cancellationToken);

        var user = await context.Users
            .Where(g =>
                g.Id == ticket.ResponsibleId
            ).Select(g => new User
            {
                Email = g.Email,
                RoleId = g.RoleId
            }).FirstOrDefaultAsync(cancellationToken);

        // If no user matches ResponsibleId, no email is sent.
        if (user is not null)
        {
            // The same host is used for the ticket link, the info@ sender address and the host
            // argument.
            var host = user.GetValidLoginUrl();
            var url = $"<a href=\"https://{host}/techsupport/{ticket.Id}\" target=\"_blank\">новое обращение №{ticket.Id}</a>";
            var emailBody = $@"Поступило {url} в службу поддержки.";

            await _emailService.SendEmail(
                $@"{emailBody}<br/><br/>Это письмо создано автоматически и не требует ответа.<br/>По вопросам аккредитации транспорта:<br/>transportation@support.example, 8 (000) 000 00 00",
                $@"Новое обращение в службу поддержки",
                $"info@{host}",
                host,
                user.Email);
        }
    }
}

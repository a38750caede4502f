/*
 * Serves the request grid: it reads a filtered, sorted and paged list of requests, and it creates,
 * updates, soft-deletes and removes single requests for the current user. Each public method gets
 * its own context from the base class and disposes it before returning. The current user comes
 * from the security service. It limits what initiators can list, is set on the context before
 * saves, and gates deletion. Write methods return an Either: the left side holds the result and
 * the right side holds a message for the user, and validation runs before any save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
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

namespace Accreditation.Core.Services
{
    public class RequestService
        : BaseService<Request, RequestDto>
    {
        /// <summary>
        /// Supplies the current user for row filtering, save attribution and delete permission
        /// checks.
        /// </summary>
        private readonly SecurityService _securityService;

        public RequestService(IDbContextFactory<AccreditationContext> contextFactory, IMapper<Request, RequestDto> mapper, SecurityService securityService)
            : base(contextFactory, mapper)
        {
            _securityService = securityService;
        }

        /// <summary>
        /// Returns the number of matching requests before paging, together with one mapped page of
        /// them.
        /// </summary>
        public async ValueTask<(int totalCount, List<RequestDto> items)> GetFiltered(RequestFilter filter,
            CancellationToken cancellationToken = default)
        {
            await using var context = await GetDbContextAsync(cancellationToken);

            IQueryable<Request> q = context.Requests.AsQueryable();

            var user = await _securityService.GetCurrentUser(cancellationToken);

            // Initiators only ever see requests they initiated, and every later filter narrows
            // this base query.
            if (user.HasRole(RoleEnum.Initiator))
            {
                q = q.Where(g => g.InitiatorId == user.Id);
            }

            if (filter.RequestId.HasValue)
            {
                // For an initiator, the id filter is applied only if the id is among their own
                // requests. Otherwise the query stays as their whole list. Other roles get the id
                // filter directly.
                if (user.HasRole(RoleEnum.Initiator))
                {
                    if (await q.AnyAsync(y => y.Id == filter.RequestId.Value, cancellationToken))
                        q = q.Where(t => t.Id == filter.RequestId.Value);
                }
                else
                {
                    q = q.Where(t => t.Id == filter.RequestId.Value);
                }
            }
            else if (!string.IsNullOrWhiteSpace(filter.SearchString))
            {
                var searchString = filter.SearchString.Trim().EscapeLike();
                // The search is one OR across request fields, related user names, and any attached
                // transport's fields. The term is wrapped in % so it matches anywhere, and ^ is
                // passed as the LIKE escape character. Id and creation date are compared by their
                // string forms.
                q = q.Where(c => c.Id.ToString().Contains(searchString)
                                 || c.CreatedOn.ToString().Contains(searchString)
                                 || EF.Functions.Like(c.Status.Name, $"%{searchString}%", "^")
                                 || EF.Functions.Like(c.SecurityStatus.Name, $"%{searchString}%", "^")
                                 || EF.Functions.Like(c.Initiator.Name, $"%{searchString}%", "^")
                                 || EF.Functions.Like(c.Initiator.FullName, $"%{searchString}%", "^")
                                 || EF.Functions.Like(c.ResponsibleManagementService.Name, $"%{searchString}%", "^")
                                 || EF.Functions.Like(c.ResponsibleManagementService.FullName, $"%{searchString}%", "^")
                                 || EF.Functions.Like(c.ResponsibleSecurityManagement.Name, $"%{searchString}%", "^")
                                 || EF.Functions.Like(c.ResponsibleSecurityManagement.FullName, $"%{searchString}%", "^")
                                 || EF.Functions.Like(c.ResponsibleForPrinting.Name, $"%{searchString}%", "^")
                                 || EF.Functions.Like(c.ResponsibleForPrinting.FullName, $"%{searchString}%", "^")
                                 || c.Transports.Any(g => EF.Functions.Like(g.Id.ToString(), $"%{searchString}%", "^"))
                                 || c.Transports.Any(g => EF.Functions.Like(g.GovNumber, $"%{searchString}%", "^"))
                                 || c.Transports.Any(g => EF.Functions.Like(g.TransportManufacturer.Name, $"%{searchString}%", "^"))
                                 || c.Transports.Any(g => EF.Functions.Like(g.TransportModel.Name, $"%{searchString}%", "^"))
                                 || c.Transports.Any(g => EF.Functions.Like(g.HtmlColor.Name, $"%{searchString}%", "^"))
                                 || c.Transports.Any(g => EF.Functions.Like(g.Subject.Name, $"%{searchString}%", "^"))
                                 || c.Transports.Any(g => EF.Functions.Like(g.Subject.FullName, $"%{searchString}%", "^"))
                                 || c.Transports.Any(g => EF.Functions.Like(g.Subject.Code, $"%{searchString}%", "^"))
                                 || c.Transports.Any(g => EF.Functions.Like(g.Functional, $"%{searchString}%", "^"))
                );
            }

            // -1 means no status filter; any other value must match StatusId exactly.
            if (filter.Status != -1)
            {
                q = q.Where(c => c.StatusId == filter.Status);
            }

            // Only the first sort descriptor from the grid is used. An unlisted property, or no
            // sort at all, leaves the order to the database.
            switch (filter.GridArgs.Sorts.FirstOrDefault()?.Property)
            {
                case nameof(RequestDto.Id):
                    q = filter.GridArgs.Sorts.FirstOrDefault()?.SortOrder == Radzen.SortOrder.Ascending ? q.OrderBy(s => s.Id) : q.OrderByDescending(s => s.Id);
                    break;
                case nameof(RequestDto.CreatedOn):
                    q = filter.GridArgs.Sorts.FirstOrDefault()?.SortOrder == Radzen.SortOrder.Ascending ? q.OrderBy(s => s.CreatedOn) : q.OrderByDescending(s => s.CreatedOn);
                    break;
                case nameof(RequestDto.StatusName):
                    q = filter.GridArgs.Sorts.FirstOrDefault()?.SortOrder == Radzen.SortOrder.Ascending ? q.OrderBy(s => s.Status.Name) : q.OrderByDescending(s => s.Status.Name);
                    break;
                case nameof(RequestDto.SecurityStatusName):
                    q = filter.GridArgs.Sorts.FirstOrDefault()?.SortOrder == Radzen.SortOrder.Ascending ? q.OrderBy(s => s.SecurityStatus.Name) : q.OrderByDescending(s => s.SecurityStatus.Name);
                    break;
                case nameof(RequestDto.InitiatorName):
                    q = filter.GridArgs.Sorts.FirstOrDefault()?.SortOrder == Radzen.SortOrder.Ascending ? q.OrderBy(s => s.Initiator.Name) : q.OrderByDescending(s => s.Initiator.Name);
                    break;
                case nameof(RequestDto.ResponsibleManagementServiceName):
                    q = filter.GridArgs.Sorts.FirstOrDefault()?.SortOrder == Radzen.SortOrder.Ascending ? q.OrderBy(s => s.ResponsibleManagementService.Name) : q.OrderByDescending(s => s.ResponsibleManagementService.Name);
                    break;
                case nameof(RequestDto.ResponsibleSecurityManagementName):
                    q = filter.GridArgs.Sorts.FirstOrDefault()?.SortOrder == Radzen.SortOrder.Ascending ? q.OrderBy(s => s.ResponsibleSecurityManagement.Name) : q.OrderByDescending(s => s.ResponsibleSecurityManagement.Name);
                    break;
                case nameof(RequestDto.ResponsibleForPrintingName):
                    q = filter.GridArgs.Sorts.FirstOrDefault()?.SortOrder == Radzen.SortOrder.Ascending ? q.OrderBy(s => s.ResponsibleForPrinting.Name) : q.OrderByDescending(s => s.ResponsibleForPrinting.Name);
                    break;
            }

            // The count runs after filtering but before Skip/Take, so it covers all pages.
            // Example: 53 matches with Skip 20 and Top 10 give totalCount 53 and 10 items.
            var totalCount = await q.CountAsync(cancellationToken);

            if (filter.GridArgs.Skip != null)
                q = q.Skip(filter.GridArgs.Skip.Value);
            if (filter.GridArgs.Top != null)
                q = q.Take(filter.GridArgs.Top.Value);

            // Related entities are included only for the page being loaded, and tracking is off
            // because the rows are only mapped to DTOs.
            var models = await q.AsNoTracking().Include(m => m.Initiator).Include(m => m.Status).Include(m => m.SecurityStatus)
                .Include(m => m.ResponsibleManagementService)
                .Include(m => m.ResponsibleSecurityManagement)
                .Include(m => m.ResponsibleForPrinting)
                .ToListAsync(cancellationToken);

            return (
                totalCount,
                Mapper.MapToDto(models)
            );
        }

        /// <summary>
        /// Maps the DTO to a new entity, validates it, and inserts it. A validation message is
        /// returned instead of saving.
        /// </summary>
        public async ValueTask<Either<RequestDto, string>> CreateFromGrid(RequestDto dto, CancellationToken cancellationToken = default)
        {
            // The context is disposed in the finally block, so it is released on every return path
            // and on exceptions.
            var context = await GetDbContextAsync(cancellationToken);

            try
            {
                var model = Mapper.MapToModel(dto);

                var either = await ValidateBeforeSave(model, cancellationToken);
                // Stops before anything is added, so a failed validation leaves the database
                // untouched.
                if (either.IsRight) return either.RightOrDefault(string.Empty);

                context.CurrentUser = await _securityService.GetCurrentUser(cancellationToken);
                await context.AddAsync(model, cancellationToken);
                await context.SaveChangesAsync(cancellationToken);

                return Mapper.MapToDto(model);
            }
            finally
            {
                await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Loads the stored request with its transports, applies the DTO onto it, possibly promotes
        /// the status, validates, and saves.
        /// </summary>
        public async ValueTask<Either<RequestDto, string>> UpdateFromGrid(RequestDto dto, CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);

            try
            {
                var model = await context.Requests.Where(r => r.Id == dto.Id)
                    .Include(r => r.Transports)
                    .FirstOrDefaultAsync(cancellationToken);
                // A missing row is reported with the same message as a concurrency conflict.
                if (model == null)
                    return "Внимание! Внесенные изменения не сохранены. Заявка была отредактирована другим пользователем.";

                Mapper.MapToModel(dto, model);

                // The status becomes Issued only if at least one transport is approved and every
                // approved one is issued. Example: three transports, two approved and both issued,
                // gives Issued. With no approved transports the Any check stops All from being
                // vacuously true, so the status is left as mapped.
                if (model.Transports.Any(t => t.Approved) && model.Transports.Where(g => g.Approved).All(t => t.Issued))
                {
                    model.StatusId = (int)StatusEnum.Issued;
                }

                // Validation sees the entity after mapping and the status promotion.
                var either = await ValidateBeforeUpdate(model, cancellationToken);
                if (either.IsRight) return either.RightOrDefault(string.Empty);

                // Runs after mapping and validation and just before the save, so the concurrency
                // check compares against the values it sets.
                context.ResetConcurrencyValues(model);
                context.CurrentUser = await _securityService.GetCurrentUser(cancellationToken);
                try
                {
                    await context.SaveChangesAsync(cancellationToken);
                }
                catch (DbUpdateConcurrencyException)
                {
                    return
                        "Внимание! Внесенные изменения не сохранены. Заявка была отредактирована другим пользователем.";
                }

                return Mapper.MapToDto(model);
            }
            finally
            {
                await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Deletion happens in two steps. The first call marks the request Deleted. A later call on
        /// an already Deleted request removes the row and its loaded transports from the context.
        /// </summary>
        public async ValueTask<Either<bool, string>> DeleteFromGrid(RequestDto dto, CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);

            try
            {
                var model = await context.Requests.Include(g => g.Transports).FirstOrDefaultAsync(g => g.Id == dto.Id, cancellationToken);

                var user = await _securityService.GetCurrentUser(cancellationToken);
                // Returns true with no change when no row matches or when NotHasRole holds for
                // Admin and Service. A true result therefore does not by itself mean anything was
                // deleted.
                if (model == null || user.NotHasRole(RoleEnum.Admin, RoleEnum.Service))
                    return true;

                var either = await ValidateBeforeDelete(model, cancellationToken);
                if (either.IsRight) return either.RightOrDefault(string.Empty);

                // Example: a request in any other status becomes Deleted. Calling this again on
                // that request then removes it.
                if (model.StatusId != (int)StatusEnum.Deleted)
                {
                    model.StatusId = (int)StatusEnum.Deleted;
                }
                else
                {
                    context.Remove(model);
                }

                // A single save applies either the status change or the removal.
                await context.SaveChangesAsync(cancellationToken);

                return true;
            }
            finally
            {
                await context.DisposeAsync();
            }
        }

        /// <summary>
        /// AllAsync is true for an empty set, so a request with no transports counts as fully
        /// issued.
        /// </summary>
        public async ValueTask<bool> IsAllTransportIssued(int requestId, CancellationToken cancellationToken = default)
        {
            await using var context = await GetDbContextAsync(cancellationToken);

            return await context.Transports.Where(t => t.RequestId == requestId).AllAsync(t => t.Issued, cancellationToken);
        }

        public override async ValueTask<Either<bool, string>> ValidateBeforeDelete(Request model, CancellationToken cancellationToken = default)
        {
            var user = await _securityService.GetCurrentUser(cancellationToken);
            // Users with the Service role may delete only requests whose InitiatorId is their own
            // id. Other users pass this check.
            if (user.HasRole(RoleEnum.Service) && model.InitiatorId != user.Id)
            {
                return "Можно удалять только те заявки, что создали сами";
            }

            return true;
        }
    }
}

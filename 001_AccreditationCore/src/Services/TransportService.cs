/*
 * Serves vehicle records attached to accreditation requests: a filtered, sorted and paged grid
 * query, create, update and delete from the grid, approval and issue toggles, government-number
 * and quota checks, photo sync and reissue. Each method opens its own short-lived context from the
 * factory, so no tracked entities are shared between calls. Grid edits return an Either whose Left
 * is the saved DTO and whose Right is a validation message. The current user from the security
 * service narrows what initiators see and is recorded as the issuer. Photo files live in the file
 * storage service under the vehicle Id, alongside the names kept in the Photos list.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Extensions;
using Accreditation.Core.Models;
using Accreditation.Core.Services.System;
using Accreditation.Core.ViewModels;
using EasyMonads;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Accreditation.Core.Services
{
	public partial class TransportService : BaseService<Transport, TransportDto>
	{
		/// <summary>
		/// Keeps photo files keyed by vehicle Id; delete and photo sync must keep it in step with
		/// the Photos list.
		/// </summary>
		private readonly FileStorageService _fileStorageService;
		/// <summary>
		/// Supplies the current user for role filtering and for recording who issued a pass.
		/// </summary>
		private readonly SecurityService _securityService;

		public TransportService(IDbContextFactory<AccreditationContext> contextFactory, IMapper<Transport, TransportDto> mapper, FileStorageService fileStorageService, SecurityService securityService) : base(contextFactory, mapper)
		{
			_fileStorageService = fileStorageService;
			_securityService = securityService;
		}

        /// <summary>
        /// Matches one letter from the listed set, then optionally a space and 1–3 digits, a space
        /// and 1–2 letters, and a space and 1–3 digits, with one optional trailing whitespace
        /// character. The groups are nested, so partial input passes: "А", "А 123" and "А 123 ВС
        /// 77" all match, while "123" fails because the first letter is required.
        /// </summary>
        [GeneratedRegex(@"^[авекмнорстухАВЕКМНОРСТУХ](\s\d{1,3}(\s[авекмнорстухАВЕКМНОРСТУХ]{1,2}(\s\d{1,3})?)?)?\s?$", RegexOptions.IgnoreCase)]
        public partial Regex GovNumberRegex();

        /// <summary>
        /// Builds a single IQueryable step by step, so every filter and the sort are translated
        /// into one SQL query. Returns the count of all matching rows along with the requested page
        /// only.
        /// </summary>
        public async ValueTask<(int totalCount, List<TransportDto> transports)> GetFiltered(TransportFilter filter, CancellationToken cancellationToken = default)
		{
			await using var context = await GetDbContextAsync(cancellationToken: cancellationToken);
			var models = context.Transports.AsQueryable();
			if (filter.RequestId.HasValue)
				models = models.Where(f => f.RequestId == filter.RequestId);
			if (filter.Approved.HasValue)
				models = models.Where(g => g.Approved == filter.Approved);

			var user = await _securityService.GetCurrentUser(cancellationToken: cancellationToken);
			// Initiators only see vehicles on requests they started; other roles see everything
			// that passes the filters.
			if (user.RoleId == (int)Enums.RoleEnum.Initiator)
				models = models.Where(g => g.Request.InitiatorId == user.Id);

			if (!string.IsNullOrWhiteSpace(filter.SearchString))
			{
				// Passing "^" as the third Like argument makes it the escape character, so the
				// escaping done by EscapeLike has to use that same character. The Id match uses
				// Contains on the raw text instead.
				var searchString = filter.SearchString.Trim().EscapeLike();
				models = models.Where(c =>
					c.Id.ToString().Contains(searchString) ||
					EF.Functions.Like(c.Request.Id.ToString(), $"%{searchString}%", "^") ||
					EF.Functions.Like(c.GovNumber, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.TransportManufacturer.Name, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.TransportModel.Name, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.HtmlColor.Name, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.TypePass.Name, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.Subject.Name, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.Subject.FullName, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.Subject.Code, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.Functional, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.IssuedBy.Name, $"%{searchString}%", "^") ||
					EF.Functions.Like(c.IssuedBy.FullName, $"%{searchString}%", "^")
				);
			}

			// Only the first grid sort is used. An unknown property name falls to default and
			// leaves the order unset.
			var sort = filter.GridArgs.Sorts.FirstOrDefault();
			if (sort != null)
			{
				switch (sort.Property)
				{
					case nameof(Transport.Id):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.Id) : models.OrderByDescending(s => s.Id);
						break;
					case nameof(Transport.GovNumber):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.GovNumber) : models.OrderByDescending(s => s.GovNumber);
						break;
					case nameof(Transport.Functional):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.Functional) : models.OrderByDescending(s => s.Functional);
						break;
					case nameof(TransportDto.TransportManufacturerName):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.TransportManufacturer.Name) : models.OrderByDescending(s => s.TransportManufacturer.Name);
						break;
					case nameof(TransportDto.TransportModelName):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.TransportModel.Name) : models.OrderByDescending(s => s.TransportModel.Name);
						break;
					case nameof(TransportDto.HtmlColorName):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.HtmlColor.Name) : models.OrderByDescending(s => s.HtmlColor.Name);
						break;
					case nameof(TransportDto.SubjectName):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.Subject.Name) : models.OrderByDescending(s => s.Subject.Name);
						break;
					case nameof(TransportDto.TypePassName):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.TypePass.Name) : models.OrderByDescending(s => s.TypePass.Name);
						break;
					case nameof(Transport.Approved):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.Approved) : models.OrderByDescending(s => s.Approved);
						break;
					case nameof(Transport.ApprovedOn):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.ApprovedOn) : models.OrderByDescending(s => s.ApprovedOn);
						break;
					case nameof(Transport.Issued):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.Issued) : models.OrderByDescending(s => s.Issued);
						break;
					case nameof(Transport.IssuedOn):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.IssuedOn) : models.OrderByDescending(s => s.IssuedOn);
						break;
					case nameof(TransportDto.IssuedByName):
						models = sort.SortOrder == Radzen.SortOrder.Ascending ? models.OrderBy(s => s.IssuedBy.Name) : models.OrderByDescending(s => s.IssuedBy.Name);
						break;
					default:
						break;
				}
			}
			// Counted before Skip and Take, so totalCount covers all filtered rows and not just
			// the page.
			var totalCount = await models.CountAsync(cancellationToken);
			if (filter.GridArgs.Skip.HasValue)
				models = models.Skip(filter.GridArgs.Skip.Value);
			if (filter.GridArgs.Top.HasValue)
				models = models.Take(filter.GridArgs.Top.Value);
			// The includes come after paging, so related data is loaded only for the page rows.
			// AsNoTracking suits this read-only result.
			var result = await models.AsNoTracking().Include(m => m.Request).ThenInclude(g => g.Initiator).Include(m => m.Request).ThenInclude(g => g.Status)
				.Include(m => m.TransportManufacturer).Include(m => m.TransportModel).Include(m => m.HtmlColor).Include(m => m.Subject).Include(m => m.TypePass).Include(m => m.IssuedBy).ToListAsync(cancellationToken);
			return (totalCount, Mapper.MapToDto(result));
		}

		public async ValueTask<Either<TransportDto, string>> CreateFromGrid(TransportDto dto, CancellationToken cancellationToken = default)
		{
			await using var context = await GetDbContextAsync(cancellationToken: cancellationToken);
			var model = Mapper.MapToModel(dto);
			// Grid-created vehicles start approved, and this is set before validation so the
			// validator sees the approved state.
			model.Approved = true;
			var validateResult = await ValidateBeforeSave(model, cancellationToken);
			// A Right from validation carries the error text, which is passed back without saving.
			if (validateResult.IsRight)
				return validateResult.RightOrDefault(string.Empty);
			await context.AddAsync(model, cancellationToken);
			await context.SaveChangesAsync(cancellationToken);
			return Mapper.MapToDto(model);
		}

		public async ValueTask<Either<TransportDto, string>> UpdateFromGrid(TransportDto dto, CancellationToken cancellationToken = default)
		{
			await using var context = await GetDbContextAsync(cancellationToken: cancellationToken);
			var model = Mapper.MapToModel(dto);
			var validateResult = await ValidateBeforeUpdate(model, cancellationToken);
			if (validateResult.IsRight)
				return validateResult.RightOrDefault(string.Empty);
			// Update attaches the mapped model as modified, so its columns are written from the
			// DTO values.
			context.Update(model);
			await context.SaveChangesAsync(cancellationToken);
			return Mapper.MapToDto(model);
		}

		public async ValueTask<Either<bool, string>> DeleteFromGrid(TransportDto dto, CancellationToken cancellationToken = default)
		{
			await using var context = await GetDbContextAsync(cancellationToken: cancellationToken);
			var model = await context.Transports.FindAsync(new object[] { dto.Id }, cancellationToken);
			// A vehicle that no longer exists counts as a successful delete.
			if (model == null)
				return true;
			var validateResult = await ValidateBeforeDelete(model, cancellationToken);
			if (validateResult.IsRight)
				return validateResult.RightOrDefault(string.Empty);
			// The stored files are removed before the row is removed and saved.
			_fileStorageService.DeleteAll<Transport>(model.Id);
			context.Remove(model);
			await context.SaveChangesAsync(cancellationToken);
			return true;
		}

        public override ValueTask<Either<bool, string>> ValidateBeforeDelete(Transport model, CancellationToken cancellationToken = default)
        {
			// Deletion is refused for vehicles that are not approved, and the message is returned
			// as Right.
			if (!model.Approved)
				return ValueTask.FromResult<Either<bool, string>>(new ("Нельзя удалить неодобренный транспорт"));
			return ValueTask.FromResult<Either<bool, string>>(new (true));
        }

        public async ValueTask<TransportDto> ChangeApproveStateTransport(TransportDto dto, CancellationToken cancellationToken = default)
		{
			await using var context = await GetDbContextAsync(cancellationToken: cancellationToken);
			var model = await context.Transports.FindAsync(new object[] { dto.Id }, cancellationToken);
			// Approving stamps ApprovedOn with the current UTC time, and approving again moves the
			// stamp forward. Revoking clears it.
			model.Approved = dto.Approved;
			if (model.Approved)
				model.ApprovedOn = DateTime.UtcNow;
			else
				model.ApprovedOn = null;
			await context.SaveChangesAsync(cancellationToken);
			return Mapper.MapToDto(model);
		}

		public async ValueTask RejectAllTransport(int requestId, CancellationToken cancellationToken = default)
		{
            await using var context = await GetDbContextAsync(cancellationToken: cancellationToken);
            // Only the Approved flag is set to false here, for every vehicle of the request. All
            // of them are written in one SaveChanges.
            var transports = context.Transports.Where(f => f.RequestId == requestId).ToList();
            foreach (var tr in transports)
            {
                tr.Approved = false;
            }
            await context.SaveChangesAsync(cancellationToken);
        }

		public async ValueTask<Either<TransportDto, string>> ChangeIssueStateTransport(TransportDto dto, CancellationToken cancellationToken = default)
		{
			await using var context = await GetDbContextAsync(cancellationToken: cancellationToken);
			var model = await context.Transports.FindAsync(new object[] { dto.Id }, cancellationToken);
			// The current user becomes the issuer when Issued is turned on. Turning it off clears
			// both the issuer and IssuedOn.
			var user = await _securityService.GetCurrentUser(cancellationToken);
			model.Issued = dto.Issued;
			if (model.Issued)
			{
				model.IssuedById = user.Id;
				model.IssuedOn = DateTime.UtcNow;
			}
			else
			{
				model.IssuedById = null;
				model.IssuedOn = null;
			}
			await context.SaveChangesAsync(cancellationToken);
			var result = Mapper.MapToDto(model);
			// The issuer's name is set on the returned DTO from the current user, or an empty
			// string when not issued.
			result.IssuedByName = model.Issued ? user.Name : string.Empty;
			return result;
		}

		public bool CheckGovNumber(TransportDto dto)
		{
			// A blank number is reported as unavailable.
			if (string.IsNullOrWhiteSpace(dto.GovNumber))
				return false;
			using var context = GetDbContext();
			// True when no other vehicle has the same number. The vehicle's own Id is excluded, so
			// re-saving it unchanged still passes.
			return !context.Transports.Any(g => g.GovNumber == dto.GovNumber && g.Id != dto.Id);
		}

		public bool CheckQuotas(TransportDto? dto)
		{
			// No vehicle, new vehicles without a pass type and existing vehicles (Id > 0) are not
			// checked against quotas.
			if (dto == null || (dto.Id == 0 && !dto.TypePassId.HasValue) || dto.Id > 0)
				return true;
			using var context = GetDbContext();
			// Yields null when the request is missing or has no initiator, and the check then
			// allows the vehicle.
			var initiatorId = context.Requests.Where(g => g.Id == dto.RequestId).Select(g => g.InitiatorId).FirstOrDefault();
			if (!initiatorId.HasValue)
				return true;
			// The quota is looked up per initiator and pass type.
			var quota = context.Quotas.FirstOrDefault(g => g.InitiatorId == initiatorId && g.TypePassId == dto.TypePassId);
			// A missing quota or a quota of 0 allows nothing; the quota is used up when the used
			// count reaches or passes the total. For example, with 5 allowed and 5 used, this returns
			// false.
			return quota != null && quota.CountTransports != 0 && quota.CountTransports > quota.UsedCountTransports;
		}

		public async ValueTask UpdateFiles(TransportDto transport, List<FileUploadInfo> files, CancellationToken cancellationToken = default)
		{
			await using var context = await GetDbContextAsync(cancellationToken: cancellationToken);
			var model = await context.Transports.FindAsync(new object[] { transport.Id }, cancellationToken);
			if (model != null)
			{
				// A copy of the stored names is taken so that entries can be removed from
				// model.Photos while this copy is being looped over.
				var oldNames = model.Photos.ConvertAll(p => p);
				var currentNames = files.ConvertAll(f => f.Name);
				foreach (var oldName in oldNames)
				{
					// Files are matched by name only. For example, stored {a, b} and uploaded {b,
					// c} deletes a, saves c and leaves {b, c}. A file re-uploaded under an
					// existing name is not saved again.
					if (!currentNames.Contains(oldName))
					{
						_fileStorageService.Delete<Transport>(transport.Id, oldName);
						model.Photos.Remove(oldName);
					}
				}
				foreach (var file in files)
				{
					if (!oldNames.Contains(file.Name))
					{
						await _fileStorageService.SaveAsync<Transport>(transport.Id, file.Name, file.Bytes);
						model.Photos.Add(file.Name);
					}
				}
				await context.SaveChangesAsync(cancellationToken);
			}
		}

        public async ValueTask Reissue(List<int> transportIds, CancellationToken cancellationToken = default)
        {
            await using var context = await GetDbContextAsync(cancellationToken: cancellationToken);
			// Ids that are not found are skipped, and a repeated Id yields one row.
			var transports = await context.Transports.Where(t => transportIds.Contains(t.Id)).ToListAsync(cancellationToken);
			// Each copy points back to its source through ReissueId. Issue data, approval time and
			// photos are not copied, so a reissued vehicle starts unissued. The Select runs when
			// AddRangeAsync enumerates it, which still works because the loaded source entities
			// stay in memory after RemoveRange.
			var newTransports = transports.Select(transport => new Transport
			{
				RequestId = transport.RequestId,
				GovNumber = transport.GovNumber,
				IsGovNumberNonStandard = transport.IsGovNumberNonStandard,
				TransportManufacturerId = transport.TransportManufacturerId,
				TransportModelId = transport.TransportModelId,
				HtmlColorId = transport.HtmlColorId,
				SubjectId = transport.SubjectId,
				Functional = transport.Functional,
				Approved = transport.Approved,
				TypePassId = transport.TypePassId,
				RecipientName = transport.RecipientName,
				ReissueId = transport.Id
			});
			// The old rows are deleted and the copies added in one SaveChanges call.
			context.Transports.RemoveRange(transports);
			await context.Transports.AddRangeAsync(newTransports, cancellationToken);
			await context.SaveChangesAsync(cancellationToken);
        }
	}
}

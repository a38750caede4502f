/*
 * Backs a user grid with server-side filtering, sorting and paging, plus create, update and delete
 * from that grid, and attaches card and agreement files to a user. Each method opens its own
 * database context and disposes it in a finally block, so no context is shared between calls.
 * Results use Either, where Left carries the success value and Right carries a user-facing error
 * message; plain strings returned from these methods become the Right side. Create and update both
 * run the phone and e-mail uniqueness check before handing the model to the security service, and
 * phone numbers are normalised before that check.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using EasyMonads;
using Accreditation.Core.Models;
using Accreditation.Core.Services.System;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Helpers;
using Accreditation.Core.ViewModels;
using Accreditation.Core.Extensions;
using Radzen;
using System.Linq;

namespace Accreditation.Core.Services
{
    public class UserService : BaseService<User, UserDto>
    {
        private readonly FileStorageService _fileStorageService;
        private readonly SecurityService _securityService;

        public UserService(IDbContextFactory<AccreditationContext> contextFactory, IMapper<User, UserDto> mapper,
            FileStorageService fileStorageService, SecurityService securityService)
            : base(contextFactory, mapper)
        {
            _fileStorageService = fileStorageService;
            _securityService = securityService;
        }

        public async ValueTask<(int, List<UserDto>)> GetFiltered(LoadDataArgs args, string searchString,
            CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);
            try
            {
                var query = context.Users.AsQueryable();

                // The pattern is escaped before it is wrapped in % wildcards, and the third Like
                // argument makes ^ the escape character for those patterns.
                searchString = searchString?.EscapeLike();
                // The Id is matched by text containment, so a search of "12" matches ids 12, 112
                // and 120 as well as any name, phone, e-mail or role name containing it.
                if (!string.IsNullOrWhiteSpace(searchString))
                    query = query.Where(c => c.Id.ToString().Contains(searchString)
                                             || EF.Functions.Like(c.Name, $"%{searchString}%", "^")
                                             || EF.Functions.Like(c.FullName, $"%{searchString}%", "^")
                                             || EF.Functions.Like(c.PhoneNumber, $"%{searchString}%", "^")
                                             || EF.Functions.Like(c.Email, $"%{searchString}%", "^")
                                             || EF.Functions.Like(c.Role.Name, $"%{searchString}%", "^"));
                // Only the first sort descriptor is applied; an unrecognised property name leaves
                // the query unsorted.
                var orderBy = args.Sorts.FirstOrDefault();
                if (orderBy != null)
                {
                    // "RoleName" is matched as a literal string because it names the related
                    // role's Name, not a property of User.
                    query = orderBy.Property switch
                    {
                        nameof(User.Id) => orderBy.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Id) : query.OrderByDescending(s => s.Id),
                        nameof(User.Name) => orderBy.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Name) : query.OrderByDescending(s => s.Name),
                        nameof(User.FullName) => orderBy.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.FullName) : query.OrderByDescending(s => s.FullName),
                        nameof(User.PhoneNumber) => orderBy.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.PhoneNumber) : query.OrderByDescending(s => s.PhoneNumber),
                        nameof(User.Email) => orderBy.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Email) : query.OrderByDescending(s => s.Email),
                        "RoleName" => orderBy.SortOrder == SortOrder.Ascending ? query.OrderBy(s => s.Role.Name) : query.OrderByDescending(s => s.Role.Name),
                        _ => query
                    };
                }

                // The total is counted after filtering but before paging, so the grid gets the
                // full match count; for example 45 matches with Skip 20 and Top 10 give count 45
                // and 10 rows.
                var count = await query.CountAsync(cancellationToken);

                if (args.Skip.HasValue) query = query.Skip(args.Skip.Value);
                if (args.Top.HasValue) query = query.Take(args.Top.Value);

                // The role is included only for the page being returned, and tracking is off
                // because the entities are only mapped to DTOs.
                var data = await query.Include(g => g.Role).AsNoTracking().ToListAsync(cancellationToken);

                return (count, Mapper.MapToDto(data));
            }
            finally
            {
                await context.DisposeAsync();
            }
        }

        public async ValueTask<Either<UserDto, string>> CreateFromGrid(UserDto dto, CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);
            try
            {
                var model = Mapper.MapToModel(dto);
                // Normalising the phone before validation makes the uniqueness check compare the
                // stored form of the number.
                ClearModelData(model);
                var validate = await ValidateBeforeSave(model, cancellationToken);
                // IsRight means validation produced an error message, which is passed back
                // unchanged and stops the create.
                if (validate.IsRight)
                {
                    return validate.RightOrDefault(string.Empty);
                }
                else
                {
                    model = await _securityService.CreateIdentityUser(model);

                    return Mapper.MapToDto(model);
                }
            }
            finally
            {
                await context.DisposeAsync();
            }
        }

        public async ValueTask<Either<UserDto, string>> UpdateFromGrid(UserDto dto, CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);
            try
            {
                // The tracked entity is loaded so the mapper can copy the DTO onto it, and
                // SaveChangesAsync later persists those changes.
                var model = await context.Users.FindAsync([dto.Id], cancellationToken);
                // A missing user is reported as an error here, unlike DeleteFromGrid, which treats
                // it as success.
                if (model == null)
                    return "Пользователь не найден";

                Mapper.MapToModel(dto, model);

                ClearModelData(model);

                var validate = await ValidateBeforeUpdate(model, cancellationToken);
                if (validate.IsRight)
                {
                    return validate.RightOrDefault(string.Empty);
                }
                else
                {
                    // The model returned by the security service replaces the local reference, and
                    // that returned instance is what is mapped back to the caller.
                    model = await _securityService.UpdateIdentityUser(model);
                    
                    await context.SaveChangesAsync(cancellationToken);
                    
                    return Mapper.MapToDto(model);
                }
            }
            finally
            {
                await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Only a non-empty phone is rewritten; null or empty phones are left as they are.
        /// </summary>
        private static void ClearModelData(User model)
        {
            if (!string.IsNullOrEmpty(model.PhoneNumber))
                model.PhoneNumber = PhoneHelper.ReplaceInvalidCharsInPhone(model.PhoneNumber);
        }

        public async ValueTask<Either<bool, string>> DeleteFromGrid(UserDto dto, CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);
            try
            {
                var model = await context.Users.FindAsync([dto.Id], cancellationToken);

                // Deleting a user that no longer exists counts as success, so repeating a delete
                // does not report an error.
                if (model == null)
                    return true;

                var validate = await ValidateBeforeDelete(model, cancellationToken);
                if (validate.IsRight)
                {
                    return validate.RightOrDefault(string.Empty);
                }
                else
                {
                    // Removal happens only after ValidateBeforeDelete returns Left.
                    context.Remove(model);
                    await context.SaveChangesAsync(cancellationToken);
                    return true;
                }
            }
            finally
            {
                await context.DisposeAsync();
            }
        }

        public override async ValueTask<List<ComboBoxDto>> GetForComboBox(CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);
            try
            {
                // Projecting into a new User fetches only the listed columns; ordering by Name is
                // then done in memory on the combo items.
                var items = (await context.Users.Select(u => new User
                    {
                        Id = u.Id, Name = u.Name, FullName = u.FullName
                    })
                    .ToListAsync(cancellationToken))
                    .Select(u => new ComboBoxDto { Id = u.Id, Name = u.Name })
                    .OrderBy(u => u.Name)
                    .ToList();
                return items;
            }
            finally
            {
                await context.DisposeAsync();
            }
        }

        public override async ValueTask<Either<bool, string>> ValidateBeforeSave(User model,
            CancellationToken cancellationToken = default)
        {
            return await CheckUnique(model, cancellationToken);
        }

        public override async ValueTask<Either<bool, string>> ValidateBeforeUpdate(User model,
            CancellationToken cancellationToken = default)
        {
            return await CheckUnique(model, cancellationToken);
        }

        /// <summary>
        /// Phone is checked before e-mail, so when both collide only the phone message is returned.
        /// Empty or null values on either side never count as duplicates, and the row with the
        /// model's own Id is excluded so an update does not collide with itself. Example: if user 5
        /// already has phone "123" and model 7 is saved with "123", the message names user 5's
        /// FullName.
        /// </summary>
        private async ValueTask<Either<bool, string>> CheckUnique(User model, CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);
            
            try
            {
                var validateModelPhone = await context.Users.FirstOrDefaultAsync(g =>
                        !string.IsNullOrEmpty(g.PhoneNumber) && !string.IsNullOrEmpty(model.PhoneNumber)
                                                             && g.PhoneNumber == model.PhoneNumber && g.Id != model.Id,
                    cancellationToken);
                if (validateModelPhone != null)
                    return $"Данный телефон уже указан у {validateModelPhone.FullName}";

                var validateModelEmail = await context.Users.FirstOrDefaultAsync(g =>
                        !string.IsNullOrEmpty(g.Email) && !string.IsNullOrEmpty(model.Email)
                                                             && g.Email == model.Email && g.Id != model.Id,
                    cancellationToken);
                if (validateModelEmail != null)
                    return $"Данный E-mail уже указан у {validateModelEmail.FullName}";

                return true;
            }
            finally
            {
                await context.DisposeAsync();
            }
        }

        /// <summary>
        /// The user is looked up first, and when no user has that Id nothing is deleted, saved or
        /// changed. For each of the card and the agreement, the existing file is removed when
        /// deletion is requested or a replacement is given, and a given replacement is then saved
        /// under the user's Id with its name stored on the model.
        /// </summary>
        public async ValueTask UpdateFiles(UserDto user, FileUploadInfo? cardFile = null, bool shouldDeleteCard = false,
            FileUploadInfo? agreementFile = null, bool shouldDeleteAgreement = false,
            CancellationToken cancellationToken = default)
        {
            var context = await GetDbContextAsync(cancellationToken);
            try
            {
                var model = await context.Users.FindAsync([user.Id], cancellationToken);
                if (model != null)
                {
                    if (shouldDeleteCard || cardFile != null)
                    {
                        // The file to delete is taken from the DTO's CardFile, while the cleared
                        // value is written to the loaded entity.
                        _fileStorageService.Delete<User>(user.Id, user.CardFile);
                        model.CardFile = string.Empty;
                    }

                    if (cardFile != null)
                    {
                        await _fileStorageService.SaveAsync<User>(user.Id, cardFile.Name, cardFile.Bytes);
                        // The stored name is the uploaded file's name as given, so uploading a
                        // file with the same name overwrites the reference.
                        model.CardFile = cardFile.Name;
                    }

                    if (shouldDeleteAgreement || agreementFile != null)
                    {
                        _fileStorageService.Delete<User>(user.Id, user.AgreementFile);
                        model.AgreementFile = string.Empty;
                    }

                    if (agreementFile != null)
                    {
                        _fileStorageService.Delete<User>(user.Id, user.AgreementFile);
                        await _fileStorageService.SaveAsync<User>(user.Id, agreementFile.Name, agreementFile.Bytes);
                        model.AgreementFile = agreementFile.Name;
                    }

                    // A single save persists both file-name changes, after every storage operation
                    // has run.
                    await context.SaveChangesAsync(cancellationToken);
                }
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
    }
}

/*
 * Manages Identity accounts for the application's users: it creates and re-normalizes accounts,
 * emails newly issued passwords, and loads the signed-in user. Identity services are resolved from
 * a fresh DI scope on each call and disposed with it. The current user is read through a
 * short-lived context from the factory. ChangeUserPassword reaches ResetPassword through
 * GetCurrentUser, and both CreateIdentityUser and ResetPassword draw their passwords from
 * GeneratePassword.
 */
using Accreditation.Core.DAL;
using Accreditation.Core.Extensions;
using Accreditation.Core.Models;

using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

using System.Net.Mail;
using System.Security.Cryptography;

namespace Accreditation.Core.Services.System;

public class SecurityService
{
    /// <summary>
    /// The context factory is used only by GetCurrentUser; Identity services come from scopes
    /// created on _serviceProvider.
    /// </summary>
    private readonly IDbContextFactory<AccreditationContext> _dbContextFactory;
    private readonly AuthenticationStateProvider _authenticationStateProvider;
    private readonly EmailService _emailService;
    private readonly IServiceProvider _serviceProvider;

    public SecurityService(
        IDbContextFactory<AccreditationContext> dbContextFactory,
        AuthenticationStateProvider authenticationStateProvider,
        EmailService emailService,
        IServiceProvider serviceProvider)
    {
        _dbContextFactory = dbContextFactory;
        _authenticationStateProvider = authenticationStateProvider;
        _emailService = emailService;
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Uses the email as both user name and email, then creates the account with a random password
    /// that is neither returned nor sent, so a usable password has to come from ResetPassword.
    /// Returns the same User instance that was passed in.
    /// </summary>
    public async Task<User> CreateIdentityUser(User user)
    {
        using var scope = _serviceProvider.CreateScope();
        using var userStore = scope.ServiceProvider.GetRequiredService<IUserStore<User>>();
        using var userManager = scope.ServiceProvider.GetRequiredService<UserManager<User>>();

        await userStore.SetUserNameAsync(user, user.Email, CancellationToken.None);
        // The store is cast to IUserEmailStore<User>, so a store without email support throws
        // InvalidCastException here.
        await ((IUserEmailStore<User>)userStore).SetEmailAsync(user, user.Email, CancellationToken.None);
        // A failed create throws with Identity's reasons, so only a created account is confirmed.
        var created = await userManager.CreateAsync(user, GeneratePassword());
        if (!created.Succeeded)
            throw new InvalidOperationException(string.Join(" ", created.Errors.Select(e => e.Description)));
        // Confirming with a freshly generated token marks the email as confirmed without sending
        // any message to the user.
        await userManager.ConfirmEmailAsync(user, await userManager.GenerateEmailConfirmationTokenAsync(user));

        return user;
    }

    /// <summary>
    /// Makes UserName follow Email. The normalized email is refreshed first, then UserName is
    /// copied from Email and normalized, so both lookups match the current address. No password or
    /// other field changes.
    /// </summary>
    public async Task<User> UpdateIdentityUser(User user)
    {
        using var scope = _serviceProvider.CreateScope();
        using var userManager = scope.ServiceProvider.GetRequiredService<UserManager<User>>();

        await userManager.UpdateNormalizedEmailAsync(user);
        user.UserName = user.Email;
        await userManager.UpdateNormalizedUserNameAsync(user);

        return user;
    }

    /// <summary>
    /// Looks the user up by email and returns an empty string when none matches, before any file is
    /// opened or any mail is sent. Otherwise it opens the instruction document from the app's
    /// EmailAttachments folder, builds the site link from the user's role, and mails a newly
    /// generated password. Only after that does it apply the password through a reset token, and it
    /// returns that password. A user without a role makes GetValidLoginUrl throw before the mail
    /// goes out.
    /// </summary>
    public async ValueTask<string> ResetPassword(string email)
    {
        using var scope = _serviceProvider.CreateScope();
        var userManager = scope.ServiceProvider.GetRequiredService<UserManager<User>>();

        var user = await userManager.FindByEmailAsync(email);

        if (user is null)
        {
            return string.Empty;
        }

        using var docFile = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EmailAttachments", "DocForGetAccess.docx"));

        var loginUrl = user.GetValidLoginUrl();

        var password = GeneratePassword();

        var link = $"https://{loginUrl}/";

        // Line breaks in the body become <br/> so the text renders as HTML, and the fixed footer
        // is added after that replacement. The attachment stream stays open until the method
        // returns.
        await _emailService.SendEmail(
            $"Уважаемый инициатор.{Environment.NewLine}Вам открыт доступ в АИС \"Аккредитация транспортных средств\".{Environment.NewLine}Инструкция по работе в системе во вложении.{Environment.NewLine}{Environment.NewLine}{link}{Environment.NewLine}{Environment.NewLine}Данные для авторизации:{Environment.NewLine}Email: {user.Email}{Environment.NewLine}Пароль: {password}"
                .ReplaceLineEndings("<br/>")
                + "<br/><br/>Это письмо создано автоматически и не требует ответа.<br/>По вопросам аккредитации транспорта:<br/>transport@support.example, 8 (000) 000 00 00",
            "Доступ к системе аккредитации",
            [new Attachment(docFile, "Инструкция.docx")],
            $"info@{loginUrl}",
            loginUrl,
            user.Email);

        await userManager.ResetPasswordAsync(user, await userManager.GeneratePasswordResetTokenAsync(user), password);
        return password;
    }

    /// <summary>
    /// Issues a new password to the signed-in user by mailing it to their stored email through
    /// ResetPassword; the null-forgiving operator assumes that email is set.
    /// </summary>
    public async ValueTask<string> ChangeUserPassword()
    {
        var user = await GetCurrentUser();
        return await ResetPassword(user.Email!);
    }

    /// <summary>
    /// Reads the user id from the authentication state and loads that row untracked, so changes to
    /// the returned object are not saved by this short-lived context. A missing id claim converts
    /// to 0, and FirstAsync throws if no user has the resulting id.
    /// </summary>
    public async ValueTask<User> GetCurrentUser(CancellationToken cancellationToken = default)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync(cancellationToken);
        var authState = await _authenticationStateProvider.GetAuthenticationStateAsync();
        var userId = authState.User.GetId();
        return await context.Users
            .AsNoTracking()
            .Where(x => x.Id == userId)
            .FirstAsync(cancellationToken);
    }

    /// <summary>
    /// Builds 12 characters from random code points, then appends one character for each class the
    /// 12 never produced: digit, lowercase, uppercase or non-alphanumeric. The result is therefore
    /// 12 to 16 characters long.
    /// </summary>
    private static string GeneratePassword()
    {
        bool isNeedSpecialChar = true;
        bool isNeedDigit = true;
        bool isNeedLower = true;
        bool isNeedUpper = true;
        string result = string.Empty;

        while (result.Length != 12)
        {
            // The upper bound is exclusive, so 122 ('z') is never drawn here. The range covers the
            // digits, ':' to '@', the capitals, '[' to '^' and 'a' to 'y'.
            var ch = RandomNumberGenerator.GetInt32(48, 122);

            // 95 and 96 ('_' and '`') are redrawn, which leaves ':' to '@' and '[' to '^' as the
            // only non-alphanumeric draws.
            if (ch is 95 or 96)
            {
                continue;
            }

            char rnd = Convert.ToChar(ch);

            // Each flag is cleared once a character of its class appears and is never set again.
            if (isNeedDigit && char.IsDigit(rnd))
            {
                isNeedDigit = false;
            }

            if (isNeedLower && char.IsLower(rnd))
            {
                isNeedLower = false;
            }

            if (isNeedUpper && char.IsUpper(rnd))
            {
                isNeedUpper = false;
            }

            if (isNeedSpecialChar && !char.IsLetterOrDigit(rnd))
            {
                isNeedSpecialChar = false;
            }

            result += rnd;
        }

        // Each fallback draws from its own class range with an exclusive upper bound: 48 to 57 for
        // digits, 97 to 122 for 'a' to 'z', 65 to 90 for 'A' to 'Z', and 33 to 47 for '!' to '/'.
        if (isNeedDigit)
        {
            result += Convert.ToChar(RandomNumberGenerator.GetInt32(48, 58));
        }

        if (isNeedLower)
        {
            result += Convert.ToChar(RandomNumberGenerator.GetInt32(97, 123));
        }

        if (isNeedUpper)
        {
            result += Convert.ToChar(RandomNumberGenerator.GetInt32(65, 91));
        }

        // Example: if the 12 drawn characters include a digit, a capital and a lowercase letter
        // but no symbol, only this branch runs and appends one of '!' to '/', giving 13
        // characters.
        if (isNeedSpecialChar)
        {
            result += Convert.ToChar(RandomNumberGenerator.GetInt32(33, 48));
        }

        return result;
    }
}

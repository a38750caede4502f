/*
 * Tests the password service on the shared host. A reset by email mails the account's login and a
 * newly set password, with one attachment, and logs the letter. An unknown email gives an empty
 * result and sends no mail. A change for the signed-in user mails and stores a new password. Each
 * test drains the mailbox first, so it counts only the letters sent by the call under test.
 */
using Accreditation.Core.Enums;
using Accreditation.Core.Models;
using Accreditation.Core.Services.System;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MimeKit;

namespace Accreditation.Tests;

[Collection(HostCollection.Name)]
public class SecurityTests(TestHost host)
{
    [Fact]
    public async Task ResetPassword_mails_the_login_and_a_new_working_password_with_the_instruction_attached()
    {
        var user = await host.AddUser(RoleEnum.Initiator);
        // Every test in the collection shares one host, so letters from creating the user or from
        // earlier tests are thrown away here.
        host.TakeMail();
        await using var scope = host.Scope();

        var password = await scope.ServiceProvider.GetRequiredService<SecurityService>().ResetPassword(user.Email);

        var letter = Assert.Single(host.TakeMail());
        Assert.Equal(user.Email, Assert.Single(letter.To.Mailboxes).Address);
        Assert.Equal("info@initiators.example", Assert.Single(letter.From.Mailboxes).Address);
        Assert.Contains("https://initiators.example/", letter.HtmlBody);
        // The login and the returned password sit on consecutive lines of the body, separated by a
        // line break.
        Assert.Contains($"Email: {user.Email}<br/>Пароль: {password}", letter.HtmlBody);
        Assert.Equal("Инструкция.docx", ((MimePart)Assert.Single(letter.Attachments)).FileName);

        var userManager = scope.ServiceProvider.GetRequiredService<UserManager<User>>();
        // Reading the account back through UserManager proves that the mailed password is the one
        // actually stored, not just text in the letter.
        Assert.True(await userManager.CheckPasswordAsync((await userManager.FindByEmailAsync(user.Email))!, password));
        await using var context = await host.CreateContext();
        // A fresh context from the factory sees the log row that the service saved in its own
        // context.
        Assert.True(await context.EmailLogs.AnyAsync(l => l.Email == user.Email && l.Theme == "Доступ к системе аккредитации"));
    }

    [Fact]
    public async Task ResetPassword_for_an_unknown_email_gives_an_empty_string_and_sends_nothing()
    {
        host.TakeMail();
        await using var scope = host.Scope();

        Assert.Equal("", await scope.ServiceProvider.GetRequiredService<SecurityService>().ResetPassword("nobody@test.example"));
        Assert.Empty(host.TakeMail());
    }

    [Fact]
    public async Task ChangeUserPassword_resets_the_signed_in_users_password()
    {
        var user = await host.AddUser(RoleEnum.Service);
        host.TakeMail();
        await using var scope = host.Scope(user);

        // ChangeUserPassword takes no argument, so the only way it can know whose password to
        // change is the user signed in on this scope.
        var password = await scope.ServiceProvider.GetRequiredService<SecurityService>().ChangeUserPassword();

        var letter = Assert.Single(host.TakeMail());
        Assert.Equal(user.Email, Assert.Single(letter.To.Mailboxes).Address);
        Assert.Contains(password, letter.HtmlBody);
        var userManager = scope.ServiceProvider.GetRequiredService<UserManager<User>>();
        Assert.True(await userManager.CheckPasswordAsync((await userManager.FindByEmailAsync(user.Email))!, password));
    }
}

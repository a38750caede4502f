/*
 * Tests UserService on the shared host. It covers creating accounts, with phone normalisation and
 * refusal of a taken phone or email; searching, updating and deleting a user; and saving and
 * removing a card file on disk. Results are Either-like: IsRight and RightOrDefault carry a
 * refusal message, while LeftOrDefault yields the DTO or a success flag.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.Enums;
using Accreditation.Core.Helpers;
using Accreditation.Core.Models;
using Accreditation.Core.Services;
using Accreditation.Core.ViewModels;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using Radzen;

namespace Accreditation.Tests;

[Collection(HostCollection.Name)]
public class UserTests(TestHost host)
{
    [Fact]
    public async Task Create_makes_a_confirmed_account_with_a_stripped_phone_and_refuses_a_taken_phone_or_email()
    {
        await using var scope = host.Scope();
        var users = scope.ServiceProvider.GetRequiredService<UserService>();
        var phone = TestHost.UniquePhone();
        // Builds the phone as a person would type it: for 79123456789 the slices give +7 (912)
        // 345-67-89.
        var typedPhone = $"+{phone[0]} ({phone[1..4]}) {phone[4..7]}-{phone[7..9]}-{phone[9..]}";
        var email = $"{TestHost.Unique()}@test.example";

        var created = await users.CreateFromGrid(new UserDto
        {
            Email = email, FullName = "Иванов Иван Иванович", Name = "Иванов", PhoneNumber = typedPhone,
            RoleId = (int)RoleEnum.Initiator,
        });

        Assert.False(created.IsRight);
        // Create keeps only the digits, and FormatNumber turns them back into the typed form.
        Assert.Equal(phone, created.LeftOrDefault(null!).PhoneNumber);
        Assert.Equal(typedPhone, PhoneHelper.FormatNumber(phone).Value);
        // Input that is not a phone number comes back unchanged except that its angle brackets are
        // HTML-encoded.
        Assert.Equal("8 &lt;доб. 2&gt;", PhoneHelper.FormatNumber("8 <доб. 2>").Value);
        var account = await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByEmailAsync(email);
        Assert.NotNull(account);
        Assert.True(account.EmailConfirmed);
        // The account's login name is its email, and the account is created already confirmed.
        Assert.Equal(email, account.UserName);

        var samePhone = await users.CreateFromGrid(new UserDto { Email = $"{TestHost.Unique()}@test.example", PhoneNumber = phone });
        // Each refusal names the full name of the user who already holds the phone or email.
        Assert.Equal("Данный телефон уже указан у Иванов Иван Иванович", samePhone.RightOrDefault(""));
        var sameEmail = await users.CreateFromGrid(new UserDto { Email = email, PhoneNumber = TestHost.UniquePhone() });
        Assert.Equal("Данный E-mail уже указан у Иванов Иван Иванович", sameEmail.RightOrDefault(""));

        var refusedEmail = $"{TestHost.Unique()} x@test.example";
        // An email containing a space makes creation throw rather than return a refusal, and no
        // account is left behind. AsTask turns the returned ValueTask into the Task that
        // ThrowsAsync expects.
        await Assert.ThrowsAsync<InvalidOperationException>(() => users.CreateFromGrid(new UserDto { Email = refusedEmail }).AsTask());
        Assert.Null(await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByEmailAsync(refusedEmail));
    }

    [Fact]
    public async Task A_user_is_found_by_search_updated_and_deleted()
    {
        var user = await host.AddUser(RoleEnum.Service);
        await using var scope = host.Scope();
        var users = scope.ServiceProvider.GetRequiredService<UserService>();

        user.FullName = "Петров Пётр";
        user.Email = $"{TestHost.Unique()}@test.example";
        // A false IsRight means the update was accepted.
        Assert.False((await users.UpdateFromGrid(user)).IsRight);

        var (count, found) = await users.GetFiltered(new LoadDataArgs { Skip = 0, Top = 10, Sorts = [] }, user.Email);
        Assert.Equal(1, count);
        Assert.Equal("Петров Пётр", found[0].FullName);
        // The role name is the seeded Role row's name, which TestHost takes from RoleEnum.
        Assert.Equal("Service", found[0].RoleName);
        // The account's login name follows the changed email.
        Assert.NotNull(await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByNameAsync(user.Email));
        Assert.Contains(await users.GetForComboBox(), c => c.Id == user.Id && c.Name == user.Name);

        Assert.False((await users.DeleteFromGrid(user)).IsRight);
        // After deletion, a search by the email finds nothing.
        Assert.Equal(0, (await users.GetFiltered(new LoadDataArgs { Sorts = [] }, user.Email)).Item1);
    }

    [Fact]
    public async Task A_card_file_is_saved_on_disk_and_removed_again()
    {
        var user = await host.AddUser(RoleEnum.Initiator);
        await using var scope = host.Scope();
        var users = scope.ServiceProvider.GetRequiredService<UserService>();
        var path = Path.Combine(host.FilesPath, nameof(User), user.Id.ToString(), "card.pdf");

        // The card is written to FilesPath/User/{id}/card.pdf, and its name is stored in the
        // CardFile column.
        await users.UpdateFiles(user, cardFile: new FileUploadInfo("card.pdf", [1, 2, 3]));
        Assert.Equal([1, 2, 3], await File.ReadAllBytesAsync(path));
        Assert.Equal("card.pdf", (await host.CreateContext()).Users.Single(u => u.Id == user.Id).CardFile);

        // The DTO from AddUser predates the upload, so its CardFile is filled in before removal is
        // requested.
        user.CardFile = "card.pdf";
        await users.UpdateFiles(user, shouldDeleteCard: true);
        Assert.False(File.Exists(path));
        // Removal deletes the file and leaves CardFile as an empty string.
        Assert.Equal("", (await host.CreateContext()).Users.Single(u => u.Id == user.Id).CardFile);
    }
}

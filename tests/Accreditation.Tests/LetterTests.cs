/*
 * Checks the status-change and transport-rejection letters against the mail TestHost captures.
 * Each case drains earlier mail with TakeMail before it acts, so the assertions see only letters
 * caused by that one update.
 */
using Accreditation.Core.Enums;
using Accreditation.Core.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Accreditation.Tests;

/// <summary>
/// The letters the save interceptor sends an initiator when staff change a request or reject a transport.
/// </summary>
[Collection(HostCollection.Name)]
public class LetterTests(TestHost host)
{
    [Fact]
    public async Task Staff_moving_a_request_to_a_lettered_status_mails_its_initiator_the_matching_letter()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var admin = await host.AddUser(RoleEnum.Admin);
        await using var scope = host.Scope(admin);
        var requests = scope.ServiceProvider.GetRequiredService<RequestService>();

        // Each pair gives a target status and a phrase its letter must contain. A fresh request on
        // security check is made for each pair, so every move starts from the same state.
        foreach (var (status, phrase) in new[]
                 {
                     (StatusEnum.AwaitsServiceDepartmentApproval, "отправлена на согласование"),
                     (StatusEnum.Draft, "отправлена на доработку"),
                     (StatusEnum.Rejected, "Информируем об отказе в аккредитации транспортных средств"),
                     (StatusEnum.Ready, "пропуск готов к выдаче"),
                 })
        {
            var request = await host.AddRequest(initiator, StatusEnum.OnSecurityCheck);
            // TakeMail empties the captured mail, dropping any letter that creating the request
            // produced.
            host.TakeMail();
            request.StatusId = (int)status;
            await requests.UpdateFromGrid(request);

            // Exactly one letter goes out per move, addressed to the initiator, with the request
            // id in the subject and in the link in the body.
            var letter = Assert.Single(host.TakeMail());
            Assert.Equal(initiator.Email, Assert.Single(letter.To.Mailboxes).Address);
            Assert.Equal($"Изменение статуса заявки №{request.Id}", letter.Subject);
            Assert.Contains(phrase, letter.HtmlBody);
            Assert.Contains($"https://initiators.example/{request.Id}", letter.HtmlBody);
        }
    }

    [Fact]
    public async Task A_move_by_the_initiator_or_to_an_unlettered_status_sends_nothing()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var admin = await host.AddUser(RoleEnum.Admin);
        var own = await host.AddRequest(initiator, StatusEnum.OnSecurityCheck);
        var other = await host.AddRequest(initiator, StatusEnum.OnSecurityCheck);
        host.TakeMail();

        await using (var asInitiator = host.Scope(initiator))
        {
            own.StatusId = (int)StatusEnum.Rejected;
            // Both updates succeed (IsRight false) but send nothing: one is made by the initiator,
            // the other moves to a status without a letter. The empty mailbox is checked once at
            // the end.
            Assert.False((await asInitiator.ServiceProvider.GetRequiredService<RequestService>().UpdateFromGrid(own)).IsRight);
        }

        await using (var asAdmin = host.Scope(admin))
        {
            other.StatusId = (int)StatusEnum.AwaitsPrint;
            Assert.False((await asAdmin.ServiceProvider.GetRequiredService<RequestService>().UpdateFromGrid(other)).IsRight);
        }

        Assert.Empty(host.TakeMail());
    }

    [Fact]
    public async Task A_transport_set_to_not_approved_mails_the_initiator()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var request = await host.AddRequest(initiator);
        var transport = await host.AddTransport(request.Id);
        host.TakeMail();

        transport.Approved = false;
        // The rejection letter is sent by the approve-state change itself, called here without a
        // user scope.
        await host.Services.GetRequiredService<TransportService>().ChangeApproveStateTransport(transport);

        var letter = Assert.Single(host.TakeMail());
        Assert.Equal(initiator.Email, Assert.Single(letter.To.Mailboxes).Address);
        Assert.Equal($"Отклонение транспорта по заявке №{request.Id}", letter.Subject);
    }
}

/*
 * Covers support tickets and their comments through TechTicketService and CommentaryService on the
 * shared host. Creating a ticket mails its responsible user. A non-Admin, non-Service user lists
 * only their own tickets. An update from an outdated DTO is refused, while deleting with that DTO
 * still works. Comments are mailed to everyone involved except their author. The DTOs carry no
 * author, so each scope carries the acting user, and the tests show the services taking the
 * creator from the signed-in user.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.Enums;
using Accreditation.Core.Services;
using Accreditation.Core.ViewModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Radzen;

namespace Accreditation.Tests;

/// <summary>
/// Tech tickets and the comments under them.
/// </summary>
[Collection(HostCollection.Name)]
public class TicketTests(TestHost host)
{
    /// <summary>
    /// The ticket is created in the author's scope, so the author becomes its creator. It starts
    /// with status 0 and the given responsible user.
    /// </summary>
    private async Task<TechTicketDto> AddTicket(UserDto author, UserDto responsible)
    {
        await using var scope = host.Scope(author);
        var result = await scope.ServiceProvider.GetRequiredService<TechTicketService>()
            .CreateFromGrid(new TechTicketDto { Theme = "Не открывается заявка", Text = "Ошибка", ResponsibleId = responsible.Id, Status = 0 });
        return result.LeftOrDefault(null!);
    }

    [Fact]
    public async Task Creating_a_ticket_mails_the_responsible()
    {
        var author = await host.AddUser(RoleEnum.Initiator);
        var responsible = await host.AddUser(RoleEnum.Service);
        host.TakeMail();

        var ticket = await AddTicket(author, responsible);

        var letter = Assert.Single(host.TakeMail());
        Assert.Equal(responsible.Email, Assert.Single(letter.To.Mailboxes).Address);
        Assert.Equal("Новое обращение в службу поддержки", letter.Subject);
        // The letter links to the new ticket by the id the service assigned it.
        Assert.Contains($"https://staff.example/techsupport/{ticket.Id}", letter.HtmlBody);
        Assert.Equal("Новое", ticket.StatusString);
    }

    [Fact]
    public async Task Users_other_than_Admin_or_Service_list_only_their_own_tickets()
    {
        var author = await host.AddUser(RoleEnum.Initiator);
        var other = await host.AddUser(RoleEnum.Initiator);
        var admin = await host.AddUser(RoleEnum.Admin);
        var own = await AddTicket(author, admin);
        var others = await AddTicket(other, admin);
        // One filter serves every call below; the with expressions copy it, changing only
        // TicketId.
        var filter = new TechTicketFilter(new LoadDataArgs { Sorts = [] }, null, "", -1);

        await using var asAuthor = host.Scope(author);
        var authorTickets = asAuthor.ServiceProvider.GetRequiredService<TechTicketService>();
        var (_, seen) = await authorTickets.GetFiltered(filter);
        // Admin is the responsible user on both tickets, yet the author lists only the ticket they
        // created.
        Assert.Equal([own.Id], seen.Select(t => t.Id));
        Assert.Equal(author.Name, seen[0].CreatedByName);
        Assert.Single((await authorTickets.GetFiltered(filter with { TicketId = own.Id })).Item2);
        // Filtering by another user's ticket id gives nothing rather than widening the author's
        // view.
        Assert.Empty((await authorTickets.GetFiltered(filter with { TicketId = others.Id })).Item2);

        await using var asAdmin = host.Scope(admin);
        var all = (await asAdmin.ServiceProvider.GetRequiredService<TechTicketService>().GetFiltered(filter)).Item2;
        Assert.Contains(all, t => t.Id == others.Id);
    }

    [Fact]
    public async Task A_stale_ticket_update_is_refused_and_a_ticket_is_deleted()
    {
        var author = await host.AddUser(RoleEnum.Initiator);
        var ticket = await AddTicket(author, await host.AddUser(RoleEnum.Service));
        await using var scope = host.Scope(author);
        var tickets = scope.ServiceProvider.GetRequiredService<TechTicketService>();

        // This first update goes through and changes the stored row.
        ticket.Status = (int)TechTicketStatus.InWork;
        Assert.Equal("Взято в работу", (await tickets.UpdateFromGrid(ticket)).LeftOrDefault(null!).StatusString);
        // ticket is still the DTO from before that update, so sending it again counts as editing
        // over another change. The service refuses it and returns a message instead of the updated
        // DTO.
        ticket.Text = "устарело";
        Assert.Equal("Внимание! Внесенные изменения не сохранены. Обращение было отредактировано другим пользователем.",
            (await tickets.UpdateFromGrid(ticket)).RightOrDefault(""));

        // Deletion accepts that same outdated DTO.
        Assert.True((await tickets.DeleteFromGrid(ticket)).LeftOrDefault(false));
        await using var context = await host.CreateContext();
        Assert.False(await context.TechTickets.AnyAsync(t => t.Id == ticket.Id));
    }

    [Fact]
    public async Task Comments_are_stored_under_their_author_listed_newest_first_and_mailed_to_everyone_but_the_author()
    {
        var author = await host.AddUser(RoleEnum.Initiator);
        var responsible = await host.AddUser(RoleEnum.Service);
        var admin = await host.AddUser(RoleEnum.Admin);
        var ticket = await AddTicket(author, responsible);
        host.TakeMail();

        await using (var asAuthor = host.Scope(author))
            await asAuthor.ServiceProvider.GetRequiredService<CommentaryService>().Create(new CommentaryDto { TechTicketId = ticket.Id, Text = "первый" });
        var toResponsible = Assert.Single(host.TakeMail());
        Assert.Equal(responsible.Email, Assert.Single(toResponsible.To.Mailboxes).Address);
        Assert.Equal($"Новый комментарий по обращению №{ticket.Id}", toResponsible.Subject);

        // Waits just over a second so the two comments get creation times that differ, which the
        // newest-first order checked below relies on.
        await Task.Delay(1100);
        await using var asAdmin = host.Scope(admin);
        var comments = asAdmin.ServiceProvider.GetRequiredService<CommentaryService>();
        await comments.Create(new CommentaryDto { TechTicketId = ticket.Id, Text = "второй" });
        // Letters may arrive in any order, so both address lists are sorted before they are
        // compared.
        Assert.Equal(new[] { author.Email, responsible.Email }.Order(), host.TakeMail().Select(m => m.To.Mailboxes.Single().Address).Order());

        var list = await comments.GetFiltered(new CommentaryFilter(ticket.Id));
        // Each comment's author name is the user who was signed in when it was created.
        Assert.Equal([("второй", admin.Name), ("первый", author.Name)], list.Select(c => (c.Text, c.CreatedByName)));
    }
}

/*
 * Tests RequestService through TestHost scopes for different roles. The cases cover which requests
 * a user lists, the refusal of an update made from a stale version, the status change to Issued,
 * and the two-step delete. Filter builds a RequestFilter sorted by Id ascending, with defaults
 * that keep every status and ask for no particular id.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.Enums;
using Accreditation.Core.Services;
using Accreditation.Core.ViewModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Radzen;

namespace Accreditation.Tests;

[Collection(HostCollection.Name)]
public class RequestTests(TestHost host)
{
    /// <summary>
    /// Sorting by Id fixes the row order that the list assertions compare.
    /// </summary>
    private static RequestFilter Filter(string search = "", int status = -1, int? requestId = null)
        => new(new LoadDataArgs { Sorts = [new SortDescriptor { Property = nameof(RequestDto.Id), SortOrder = SortOrder.Ascending }] }, requestId, search, status);

    [Fact]
    public async Task An_initiator_lists_only_own_requests_and_search_and_status_narrow_the_list()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var other = await host.AddUser(RoleEnum.Initiator);
        var admin = await host.AddUser(RoleEnum.Admin);
        var draft = await host.AddRequest(initiator);
        var rejected = await host.AddRequest(initiator, StatusEnum.Rejected);
        var others = await host.AddRequest(other);

        await using var asInitiator = host.Scope(initiator);
        var requests = asInitiator.ServiceProvider.GetRequiredService<RequestService>();
        // The initiator sees only their own two requests, and the other initiator's request is
        // left out.
        var (total, own) = await requests.GetFiltered(Filter());
        Assert.Equal([draft.Id, rejected.Id], own.Select(r => r.Id));
        Assert.Equal(2, total);
        Assert.Equal(initiator.Name, own[0].InitiatorName);
        Assert.Equal([rejected.Id], (await requests.GetFiltered(Filter(status: (int)StatusEnum.Rejected))).Item2.Select(r => r.Id));
        // Passing the other initiator's request id still gives a total of 2, which is the
        // initiator's own two rows and not the other request.
        Assert.Equal(2, (await requests.GetFiltered(Filter(requestId: others.Id))).Item1);

        await using var asAdmin = host.Scope(admin);
        // An admin sees every initiator's requests, and searching by the other initiator's name
        // finds only that user's request.
        var found = (await asAdmin.ServiceProvider.GetRequiredService<RequestService>().GetFiltered(Filter(other.Name))).Item2;
        Assert.Equal([others.Id], found.Select(r => r.Id));
    }

    [Fact]
    public async Task An_update_from_a_stale_copy_is_refused_with_the_edited_by_another_user_message()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var request = await host.AddRequest(initiator);
        await using var scope = host.Scope(initiator);
        var requests = scope.ServiceProvider.GetRequiredService<RequestService>();

        // The first update carries the version read when the request was created, and it succeeds.
        var first = await requests.UpdateFromGrid(new RequestDto { Id = request.Id, InitiatorId = initiator.Id, StatusId = request.StatusId, Comment = "первая правка", Version = request.Version });
        Assert.False(first.IsRight);

        // The second update sends that same, now outdated, version and is refused, so the stored
        // comment stays the first one.
        var stale = await requests.UpdateFromGrid(new RequestDto { Id = request.Id, InitiatorId = initiator.Id, StatusId = request.StatusId, Comment = "вторая правка", Version = request.Version });
        Assert.Equal("Внимание! Внесенные изменения не сохранены. Заявка была отредактирована другим пользователем.", stale.RightOrDefault(""));
        await using var context = await host.CreateContext();
        Assert.Equal("первая правка", (await context.Requests.SingleAsync(r => r.Id == request.Id)).Comment);
    }

    [Fact]
    public async Task When_every_approved_transport_is_issued_the_update_sets_status_Issued()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var admin = await host.AddUser(RoleEnum.Admin);
        var request = await host.AddRequest(initiator);
        var issued = await host.AddTransport(request.Id);
        var rejected = await host.AddTransport(request.Id);
        await using var scope = host.Scope(admin);
        var requests = scope.ServiceProvider.GetRequiredService<RequestService>();
        var transports = scope.ServiceProvider.GetRequiredService<TransportService>();

        // One transport is rejected and the other issued, so no approved transport is left
        // unissued.
        rejected.Approved = false;
        await transports.ChangeApproveStateTransport(rejected);
        issued.Issued = true;
        await transports.ChangeIssueStateTransport(issued);
        // IsAllTransportIssued still reports false because the rejected transport is not issued.
        Assert.False(await requests.IsAllTransportIssued(request.Id));

        // The update still sets Issued, since it weighs only approved transports while
        // IsAllTransportIssued counts every transport, as the last three lines show.
        var updated = await requests.UpdateFromGrid(request);
        Assert.Equal((int)StatusEnum.Issued, updated.LeftOrDefault(null!).StatusId);

        rejected.Issued = true;
        await transports.ChangeIssueStateTransport(rejected);
        Assert.True(await requests.IsAllTransportIssued(request.Id));
    }

    [Fact]
    public async Task An_admin_delete_marks_Deleted_then_removes_and_a_Service_user_may_not_delete_anothers_request()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var service = await host.AddUser(RoleEnum.Service);
        var admin = await host.AddUser(RoleEnum.Admin);
        var request = await host.AddRequest(initiator);
        await host.AddTransport(request.Id);

        await using (var asService = host.Scope(service))
        {
            // A Service-role user who did not create the request gets the refusal message instead
            // of a delete.
            var refused = await asService.ServiceProvider.GetRequiredService<RequestService>().DeleteFromGrid(request);
            Assert.Equal("Можно удалять только те заявки, что создали сами", refused.RightOrDefault(""));
        }

        await using var asAdmin = host.Scope(admin);
        var requests = asAdmin.ServiceProvider.GetRequiredService<RequestService>();
        // The first admin delete only sets status Deleted, and the row stays.
        Assert.True((await requests.DeleteFromGrid(request)).LeftOrDefault(false));
        await using (var context = await host.CreateContext())
            Assert.Equal((int)StatusEnum.Deleted, (await context.Requests.SingleAsync(r => r.Id == request.Id)).StatusId);

        // Deleting a request that is already Deleted removes it along with its transports.
        Assert.True((await requests.DeleteFromGrid(request)).LeftOrDefault(false));
        await using (var context = await host.CreateContext())
        {
            Assert.False(await context.Requests.AnyAsync(r => r.Id == request.Id));
            Assert.False(await context.Transports.AnyAsync(t => t.RequestId == request.Id));
        }
    }
}

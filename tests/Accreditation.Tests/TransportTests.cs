/*
 * Tests TransportService on the shared host: creating, updating, listing, approving, issuing,
 * rejecting, deleting and reissuing transports. It also tests the form checks for plates,
 * pass-type quotas and plate format, and the photo files kept under the file-storage path.
 * Requests and transports are built through TestHost. The service is then called either from the
 * root provider with no user signed in or from a scope with one. Stored reads rows straight from
 * the database to confirm what each call saved.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.Enums;
using Accreditation.Core.Models;
using Accreditation.Core.Services;
using Accreditation.Core.ViewModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Radzen;

namespace Accreditation.Tests;

[Collection(HostCollection.Name)]
public class TransportTests(TestHost host)
{
    /// <summary>
    /// Resolved from the root provider, so calls made through this property run with no signed-in
    /// user.
    /// </summary>
    private TransportService Transports => host.Services.GetRequiredService<TransportService>();

    /// <summary>
    /// Opens its own context, so it returns the row as saved rather than a DTO mapped by the
    /// service.
    /// </summary>
    private async Task<Transport> Stored(int id)
    {
        await using var context = await host.CreateContext();
        return await context.Transports.SingleAsync(t => t.Id == id);
    }

    [Fact]
    public async Task A_transport_is_created_approved_listed_for_its_initiator_only_and_updated()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var other = await host.AddUser(RoleEnum.Initiator);
        var request = await host.AddRequest(initiator);
        var transport = await host.AddTransport(request.Id);
        // Adds a transport under another initiator's request, which the initiator's listing below
        // must leave out.
        await host.AddTransport((await host.AddRequest(other)).Id);
        // New transports come out approved; the delete and approve tests below both start from
        // this.
        Assert.True(transport.Approved);

        transport.Functional = "доставка";
        transport.GovNumber = $"x{TestHost.Unique()}";
        // A Right result carries a refusal message, so false here means the update was accepted.
        Assert.False((await Transports.UpdateFromGrid(transport)).IsRight);

        await using var scope = host.Scope(initiator);
        var (total, rows) = await scope.ServiceProvider.GetRequiredService<TransportService>()
            .GetFiltered(new TransportFilter(new LoadDataArgs { Sorts = [] }, ""));
        var row = Assert.Single(rows);
        Assert.Equal(1, total);
        // The stored plate comes back upper-cased, e.g. xab12 as XAB12. The initiator's name is
        // joined in from the request.
        Assert.Equal((transport.GovNumber.ToUpper(), "доставка", initiator.Name), (row.GovNumber, row.Functional, row.RequestInitiatorName));
    }

    [Fact]
    public async Task Delete_refuses_an_unapproved_transport_and_removes_an_approved_one_with_its_photos()
    {
        var request = await host.AddRequest(await host.AddUser(RoleEnum.Initiator));
        var transport = await host.AddTransport(request.Id);
        // Saving a photo creates the transport's folder under FilesPath/Transport/{id}; whether
        // that folder survives shows whether a delete went through.
        await Transports.UpdateFiles(transport, [new FileUploadInfo("front.jpg", [1])]);
        var folder = Path.Combine(host.FilesPath, nameof(Transport), transport.Id.ToString());

        transport.Approved = false;
        // ChangeApproveStateTransport stores the Approved flag that the DTO carries, so flipping
        // the flag first is what withdraws approval.
        await Transports.ChangeApproveStateTransport(transport);
        Assert.Equal("Нельзя удалить неодобренный транспорт", (await Transports.DeleteFromGrid(transport)).RightOrDefault(""));
        Assert.True(Directory.Exists(folder));

        transport.Approved = true;
        await Transports.ChangeApproveStateTransport(transport);
        Assert.True((await Transports.DeleteFromGrid(transport)).LeftOrDefault(false));
        // A successful delete removes the photo folder as well as the row.
        Assert.False(Directory.Exists(folder));
        await using var context = await host.CreateContext();
        Assert.False(await context.Transports.AnyAsync(t => t.Id == transport.Id));
    }

    [Fact]
    public async Task Approve_issue_and_reject_all_set_and_clear_their_dates_and_issuer()
    {
        var admin = await host.AddUser(RoleEnum.Admin);
        var request = await host.AddRequest(await host.AddUser(RoleEnum.Initiator));
        var transport = await host.AddTransport(request.Id);
        var second = await host.AddTransport(request.Id);
        await using var scope = host.Scope(admin);
        var transports = scope.ServiceProvider.GetRequiredService<TransportService>();

        // transport is still approved from creation, so this call sets ApprovedOn. The next call,
        // with Approved cleared, clears it again.
        var approved = await transports.ChangeApproveStateTransport(transport);
        Assert.NotNull(approved.ApprovedOn);
        approved.Approved = false;
        Assert.Null((await transports.ChangeApproveStateTransport(approved)).ApprovedOn);

        transport.Issued = true;
        // Issuing in the admin's scope records the signed-in admin as issuer, both on the returned
        // DTO and on the stored row.
        var issued = (await transports.ChangeIssueStateTransport(transport)).LeftOrDefault(null!);
        Assert.Equal(admin.Name, issued.IssuedByName);
        Assert.Equal(admin.Id, (await Stored(transport.Id)).IssuedById);
        Assert.NotNull(issued.IssuedOn);
        transport.Issued = false;
        await transports.ChangeIssueStateTransport(transport);
        var stored = await Stored(transport.Id);
        // Withdrawing the issue clears the flag, the issuer and the date together.
        Assert.Equal((false, null, null), (stored.Issued, stored.IssuedById, stored.IssuedOn));

        // second was untouched by the calls above, so its lost approval shows that
        // RejectAllTransport reaches every transport of the request.
        await transports.RejectAllTransport(request.Id);
        Assert.False((await Stored(second.Id)).Approved);
    }

    [Fact]
    public async Task CheckGovNumber_refuses_an_empty_or_taken_plate_but_not_the_transports_own()
    {
        var transport = await host.AddTransport((await host.AddRequest(await host.AddUser(RoleEnum.Initiator))).Id);

        // A blank plate is refused, just like a taken one.
        Assert.False(Transports.CheckGovNumber(new TransportDto { GovNumber = " " }));
        // A new DTO has Id 0, so the same plate counts as taken by another transport. The
        // transport's own DTO passes because its id matches the holder.
        Assert.False(Transports.CheckGovNumber(new TransportDto { GovNumber = transport.GovNumber }));
        Assert.True(Transports.CheckGovNumber(transport));
        Assert.True(Transports.CheckGovNumber(new TransportDto { GovNumber = TestHost.Unique() }));
    }

    [Fact]
    public async Task CheckQuotas_needs_a_quota_of_the_pass_type_with_room_left()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var request = await host.AddRequest(initiator);
        var types = host.Services.GetRequiredService<TypePassService>();
        var ids = new List<int>();
        for (var i = 0; i < 3; i++)
            ids.Add((await types.CreateFromGrid(new TypePassDto { Name = TestHost.Unique() })).LeftOrDefault(null!).Id);
        // Three fresh pass types: one with no quota for this initiator, one with 2 of 2 places
        // used, and one with 1 of 2 used.
        var (noQuota, usedUp, roomLeft) = (ids[0], ids[1], ids[2]);
        await using var scope = host.Scope(initiator);
        var quotas = scope.ServiceProvider.GetRequiredService<QuotaService>();
        // The quotas belong to the initiator, while the DTOs checked below carry only RequestId
        // and TypePassId and run with no user signed in.
        await quotas.CreateFromGrid(new QuotaDto { InitiatorId = initiator.Id, TypePassId = usedUp, CountTransports = 2, UsedCountTransports = 2 });
        await quotas.CreateFromGrid(new QuotaDto { InitiatorId = initiator.Id, TypePassId = roomLeft, CountTransports = 2, UsedCountTransports = 1 });

        Assert.False(Transports.CheckQuotas(new TransportDto { RequestId = request.Id, TypePassId = noQuota }));
        // With 2 of 2 used there is no room, so this is refused, while 1 of 2 below passes.
        Assert.False(Transports.CheckQuotas(new TransportDto { RequestId = request.Id, TypePassId = usedUp }));
        Assert.True(Transports.CheckQuotas(new TransportDto { RequestId = request.Id, TypePassId = roomLeft }));
        // A DTO with no pass type, or no DTO at all, passes. A DTO with a nonzero Id passes even
        // for the pass type that has no quota.
        Assert.True(Transports.CheckQuotas(new TransportDto { RequestId = request.Id }));
        Assert.True(Transports.CheckQuotas(null));
        Assert.True(Transports.CheckQuotas(new TransportDto { Id = 1, RequestId = request.Id, TypePassId = noQuota }));
    }

    [Fact]
    public void GovNumberRegex_accepts_a_full_or_partly_typed_plate_of_allowed_letters()
    {
        var regex = Transports.GovNumberRegex();
        Assert.True(regex.IsMatch("А 123 ВС 77"));
        // A lower-case, unfinished plate matches too, so the pattern accepts input while it is
        // still being typed. The last case fails on a first letter outside the allowed set.
        Assert.True(regex.IsMatch("а 123 вс"));
        Assert.False(regex.IsMatch("Б 123 ВС 77"));
    }

    [Fact]
    public async Task UpdateFiles_adds_and_removes_photo_files_on_disk()
    {
        var transport = await host.AddTransport((await host.AddRequest(await host.AddUser(RoleEnum.Initiator))).Id);
        var folder = Path.Combine(host.FilesPath, nameof(Transport), transport.Id.ToString());

        // The first call writes both files and stores their names in order.
        await Transports.UpdateFiles(transport, [new FileUploadInfo("a.jpg", [1]), new FileUploadInfo("b.jpg", [2])]);
        Assert.Equal(["a.jpg", "b.jpg"], (await Stored(transport.Id)).Photos);
        Assert.Equal([2], await File.ReadAllBytesAsync(Path.Combine(folder, "b.jpg")));

        // The second call passes the new full list. a.jpg, missing from it, is deleted from disk,
        // c.jpg is written, and b.jpg stays.
        await Transports.UpdateFiles(transport, [new FileUploadInfo("b.jpg", [2]), new FileUploadInfo("c.jpg", [3])]);
        Assert.Equal(["b.jpg", "c.jpg"], (await Stored(transport.Id)).Photos);
        Assert.False(File.Exists(Path.Combine(folder, "a.jpg")));
        Assert.True(File.Exists(Path.Combine(folder, "c.jpg")));
    }

    [Fact]
    public async Task Reissue_replaces_the_rows_with_new_ones_pointing_back()
    {
        var request = await host.AddRequest(await host.AddUser(RoleEnum.Initiator));
        var transport = await host.AddTransport(request.Id);
        transport.RecipientName = "Сидоров";
        await Transports.UpdateFromGrid(transport);

        await Transports.Reissue([transport.Id]);

        await using var context = await host.CreateContext();
        // SingleAsync proves the old row is gone: the request now holds exactly one transport, the
        // new one.
        var reissued = await context.Transports.SingleAsync(t => t.RequestId == request.Id);
        // The new row points back to the old id through ReissueId and carries over both the plate
        // and the recipient set above.
        Assert.Equal((transport.Id, transport.GovNumber.ToUpper(), "Сидоров"), (reissued.ReissueId.GetValueOrDefault(), reissued.GovNumber, reissued.RecipientName));
        Assert.NotEqual(transport.Id, reissued.Id);
    }
}

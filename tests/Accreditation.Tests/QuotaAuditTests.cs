/*
 * Exercises QuotaService and AuditHistoryService through TestHost. Quotas are created, refused as
 * duplicates, updated, listed with used and available counts, and deleted. Request status changes
 * and quota count changes leave AuditHistories rows, which disappear with their entity. The
 * helpers make a fresh pass type and query the audit table directly through a new context.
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
/// Quotas, and the audit rows written for request status and quota count changes.
/// </summary>
[Collection(HostCollection.Name)]
public class QuotaAuditTests(TestHost host)
{
    /// <summary>
    /// LeftOrDefault(null!) takes the created DTO; a refused create would yield null and fail on
    /// .Id.
    /// </summary>
    private async Task<int> AddTypePass()
        => (await host.Services.GetRequiredService<TypePassService>().CreateFromGrid(new TypePassDto { Name = TestHost.Unique() })).LeftOrDefault(null!).Id;

    private async Task<bool> HasAudit(EntityType type, int id)
    {
        await using var context = await host.CreateContext();
        return await context.AuditHistories.AnyAsync(a => a.EntityType == type && a.EntityId == id);
    }

    [Fact]
    public async Task One_quota_per_initiator_and_pass_type_is_created_updated_and_deleted()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var admin = await host.AddUser(RoleEnum.Admin);
        var typePass = await AddTypePass();
        await using var scope = host.Scope(admin);
        var quotas = scope.ServiceProvider.GetRequiredService<QuotaService>();

        var quota = (await quotas.CreateFromGrid(new QuotaDto { InitiatorId = initiator.Id, TypePassId = typePass, CountTransports = 5 })).LeftOrDefault(null!);
        var duplicate = await quotas.CreateFromGrid(new QuotaDto { InitiatorId = initiator.Id, TypePassId = typePass, CountTransports = 1 });
        // A second quota for the same initiator and pass type is refused, and the message names
        // the id of the existing one.
        Assert.Equal($"Квота с такими данными уже добавлена в систему (id = {quota.Id})", duplicate.RightOrDefault(""));

        quota.CountTransports = 7;
        Assert.False((await quotas.UpdateFromGrid(quota)).IsRight);
        var row = Assert.Single((await quotas.GetFiltered(new QuotaFilter(new LoadDataArgs { Sorts = [] }, "", initiator.Id))).Data);
        // With no transports booked, used is 0 and available is the count: 7 − 0 = 7.
        Assert.Equal((7, 0, 7, initiator.Name), (row.CountTransports, row.UsedCountTransports, row.AvailableCount, row.InitiatorName));

        Assert.True((await quotas.DeleteFromGrid(quota)).LeftOrDefault(false));
        Assert.Equal(0, (await quotas.GetFiltered(new QuotaFilter(new LoadDataArgs { Sorts = [] }, "", initiator.Id))).Total);
    }

    [Fact]
    public async Task A_request_status_change_is_audited_with_the_status_name_newest_first_and_removed_with_the_request()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        var admin = await host.AddUser(RoleEnum.Admin);
        var request = await host.AddRequest(initiator);
        await using var scope = host.Scope(admin);
        var requests = scope.ServiceProvider.GetRequiredService<RequestService>();

        request.StatusId = (int)StatusEnum.AwaitsServiceDepartmentApproval;
        // Each update returns the saved DTO, which is reused for the next update so that the
        // version it carries is current.
        request = (await requests.UpdateFromGrid(request)).LeftOrDefault(null!);
        request.StatusId = (int)StatusEnum.AwaitsPrint;
        request = (await requests.UpdateFromGrid(request)).LeftOrDefault(null!);

        // Top = 1 fetches one row of the StatusId history while the total still counts both
        // changes. The row returned is the later move, so the newest rows come first.
        var (total, page) = await scope.ServiceProvider.GetRequiredService<AuditHistoryService>().GetFiltered(
            new AuditHistoryFilter(new LoadDataArgs { Skip = 0, Top = 1 }, EntityType.Request, request.Id, "StatusId"));
        Assert.Equal(2, total);
        var audit = Assert.Single(page);
        // The audit value holds the status name rather than its number, and the author is the
        // admin whose scope made the update.
        Assert.Equal(($"Статус {StatusEnum.AwaitsPrint}", admin.Name), (audit.Value, audit.CreatedByName));

        // The first delete marks the request Deleted and the second removes it, and its audit rows
        // go with it.
        await requests.DeleteFromGrid(request);
        await requests.DeleteFromGrid(request);
        Assert.False(await HasAudit(EntityType.Request, request.Id));
    }

    [Fact]
    public async Task A_quota_count_change_is_audited_with_the_number_and_removed_with_the_quota()
    {
        var initiator = await host.AddUser(RoleEnum.Initiator);
        await using var scope = host.Scope(await host.AddUser(RoleEnum.Admin));
        var quotas = scope.ServiceProvider.GetRequiredService<QuotaService>();
        var quota = (await quotas.CreateFromGrid(new QuotaDto { InitiatorId = initiator.Id, TypePassId = await AddTypePass(), CountTransports = 5 })).LeftOrDefault(null!);

        quota.CountTransports = 7;
        await quotas.UpdateFromGrid(quota);

        var (_, audits) = await scope.ServiceProvider.GetRequiredService<AuditHistoryService>().GetFiltered(
            new AuditHistoryFilter(new LoadDataArgs(), EntityType.Quota, quota.Id, "CountTransports"));
        // The count change is stored as the new number in text form, and a single delete of the
        // quota removes it.
        Assert.Equal("7", Assert.Single(audits).Value);

        await quotas.DeleteFromGrid(quota);
        Assert.False(await HasAudit(EntityType.Quota, quota.Id));
    }
}

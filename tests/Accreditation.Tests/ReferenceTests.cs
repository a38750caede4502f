/*
 * Runs one shared scenario, Exercise, over each reference directory service. Each service's
 * create, update, delete and filtered-list calls are passed in as delegates, and each test then
 * checks that service's combo-box list and its own rules. Exercise returns the renamed surviving
 * row so the caller can look for it. Names are prefixed with TestHost.Unique(), so a search by
 * prefix sees only that run's rows.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.Enums;
using Accreditation.Core.Services;
using EasyMonads;
using Microsoft.Extensions.DependencyInjection;
using Radzen;

namespace Accreditation.Tests;

/// <summary>
/// The reference directories: each service creates, refuses a duplicate with its own message, searches,
/// sorts and pages, updates and deletes, and lists its rows for a combo box.
/// </summary>
[Collection(HostCollection.Name)]
public class ReferenceTests(TestHost host)
{
    /// <summary>
    /// Services come from host.Services rather than from a user scope.
    /// </summary>
    private T Service<T>() where T : notnull => host.Services.GetRequiredService<T>();

    /// <summary>
    /// Creates "{prefix}-a" and "{prefix}-b", checks the duplicate message (null: no rule), finds "-a"
    /// as the second row by name descending, renames it to "-c", deletes "-b" and returns "-c".
    /// </summary>
    private static async Task<TDto> Exercise<TDto>(
        Func<string, TDto> make,
        Func<TDto, ValueTask<Either<TDto, string>>> create,
        Func<TDto, ValueTask<Either<TDto, string>>> update,
        Func<TDto, ValueTask<Either<bool, string>>> delete,
        Func<LoadDataArgs, string, ValueTask<(int, List<TDto>)>> filtered,
        Func<TDto, string> name,
        Action<TDto, string> rename,
        string? duplicateMessage) where TDto : BaseDto
    {
        var prefix = TestHost.Unique();
        var a = (await create(make($"{prefix}-a"))).LeftOrDefault(null!);
        Assert.False((await create(make($"{prefix}-b"))).IsRight);

        // Creating "-a" again is refused, with the message and the existing id, where the service
        // has a duplicate rule; otherwise a third row is saved.
        var duplicate = await create(make($"{prefix}-a"));
        Assert.Equal(duplicateMessage is not null, duplicate.IsRight);
        if (duplicateMessage is not null)
            Assert.Equal($"{duplicateMessage} (id = {a.Id})", duplicate.RightOrDefault(""));

        // Sorted by name descending, the rows are -b then -a (and -a again when there is no rule).
        // Skip 1, Top 1 takes the second row, which is -a in either case.
        var page = new LoadDataArgs { Skip = 1, Top = 1, Sorts = [new SortDescriptor { Property = "Name", SortOrder = SortOrder.Descending }] };
        var (count, rows) = await filtered(page, prefix);
        // The total ignores paging: 2 rows with a duplicate rule, 3 without one.
        Assert.Equal(duplicateMessage is null ? 3 : 2, count);
        Assert.Equal($"{prefix}-a", name(Assert.Single(rows)));

        rename(a, $"{prefix}-c");
        Assert.False((await update(a)).IsRight);
        var all = new LoadDataArgs { Sorts = [] };
        // Searching by the new name finds exactly the renamed row, so the update kept its id.
        Assert.Equal(a.Id, Assert.Single((await filtered(all, $"{prefix}-c")).Item2).Id);

        // b is fetched from the list because only a's create result was kept.
        var b = Assert.Single((await filtered(all, $"{prefix}-b")).Item2);
        // A successful delete comes back as Left true.
        Assert.True((await delete(b)).LeftOrDefault(false));
        Assert.Empty((await filtered(all, $"{prefix}-b")).Item2);
        return a;
    }

    [Fact]
    public async Task HtmlColors()
    {
        var colors = Service<HtmlColorService>();
        var kept = await Exercise(n => new HtmlColorDto { Name = n }, d => colors.CreateFromGrid(d), d => colors.UpdateFromGrid(d),
            d => colors.DeleteFromGrid(d), (a, s) => colors.GetFiltered(a, s), d => d.Name, (d, n) => d.Name = n,
            "Цвет с таким названием уже добавлен в систему");
        Assert.Contains(await colors.GetForComboBox(), c => c.Id == kept.Id && c.Name == kept.Name);
    }

    [Fact]
    public async Task Subjects_and_their_combo_box_shows_code_and_name()
    {
        var subjects = Service<SubjectService>();
        var kept = await Exercise(n => new SubjectDto { Name = n, Code = $"code {n}" }, d => subjects.CreateFromGrid(d),
            d => subjects.UpdateFromGrid(d), d => subjects.DeleteFromGrid(d), (a, s) => subjects.GetFiltered(a, s), d => d.Name,
            (d, n) => d.Name = n, "Объект с таким кодом уже добавлен в систему");
        // The subject combo-box label joins code and name with " - ".
        Assert.Contains(await subjects.GetForComboBox(), c => c.Id == kept.Id && c.Name == $"{kept.Code} - {kept.Name}");

        // A second rule applies to subjects: the same name with a new unique code is still
        // refused, with its own message.
        var sameName = await subjects.CreateFromGrid(new SubjectDto { Name = kept.Name, Code = TestHost.Unique() });
        Assert.Equal($"Объект с таким названием уже добавлен в систему (id = {kept.Id})", sameName.RightOrDefault(""));
    }

    [Fact]
    public async Task Statuses_keep_a_false_Positive_and_list_by_Index()
    {
        var statuses = Service<StatusService>();
        // Statuses pass null, so Exercise expects the duplicate to be saved and counts three rows.
        var kept = await Exercise(n => new StatusDto { Name = n, Positive = false }, d => statuses.CreateFromGrid(d),
            d => statuses.UpdateFromGrid(d), d => statuses.DeleteFromGrid(d), (a, s) => statuses.GetFiltered(a, s), d => d.Name,
            (d, n) => d.Name = n, null);
        var name = TestHost.Unique();
        await statuses.CreateFromGrid(new StatusDto { Name = name, Index = 50, Positive = false });
        // Positive = false survives the round trip and is read back through the filtered list.
        Assert.False(Assert.Single((await statuses.GetFiltered(new LoadDataArgs { Sorts = [] }, name)).Item2).Positive);

        // The combo box starts with two rows, the kept status among them. Then comes every
        // StatusEnum value by id in enum order, and one more row ends the list.
        var combo = await statuses.GetStatusesForComboBox();
        Assert.Contains(kept.Id, combo.Take(2).Select(s => s.Id));
        Assert.Equal(Enum.GetValues<StatusEnum>().Select(s => (int)s), combo.Skip(2).SkipLast(1).Select(s => s.Id));
    }

    [Fact]
    public async Task SecurityStatuses()
    {
        var statuses = Service<SecurityStatusService>();
        var kept = await Exercise(n => new SecurityStatusDto { Name = n }, d => statuses.CreateFromGrid(d),
            d => statuses.UpdateFromGrid(d), d => statuses.DeleteFromGrid(d), (a, s) => statuses.GetFiltered(a, s), d => d.Name,
            (d, n) => d.Name = n, null);
        Assert.Contains(await statuses.GetForComboBox(), c => c.Id == kept.Id && c.Name == kept.Name);
    }

    [Fact]
    public async Task Roles()
    {
        var roles = Service<RoleService>();
        var kept = await Exercise(n => new RoleDto { Name = n }, d => roles.CreateFromGrid(d), d => roles.UpdateFromGrid(d),
            d => roles.DeleteFromGrid(d), (a, s) => roles.GetFiltered(a, s), d => d.Name, (d, n) => d.Name = n, null);
        Assert.Contains(await roles.GetForComboBox(), c => c.Id == kept.Id && c.Name == kept.Name);
    }

    [Fact]
    public async Task TransportManufacturers()
    {
        var makes = Service<TransportManufacturerService>();
        var kept = await Exercise(n => new TransportManufacturerDto { Name = n }, d => makes.CreateFromGrid(d),
            d => makes.UpdateFromGrid(d), d => makes.DeleteFromGrid(d), (a, s) => makes.GetFiltered(a, s), d => d.Name,
            (d, n) => d.Name = n, "Такая марка ТС уже добавлена в систему");
        Assert.Contains(await makes.GetForComboBox(), c => c.Id == kept.Id && c.Name == kept.Name);
    }

    [Fact]
    public async Task TransportModels_are_unique_per_name_type_and_manufacturer()
    {
        // A new manufacturer keeps this test's models apart from other rows.
        var make = (await Service<TransportManufacturerService>().CreateFromGrid(new TransportManufacturerDto { Name = TestHost.Unique() })).LeftOrDefault(null!);
        var models = Service<TransportModelService>();
        var kept = await Exercise(
            n => new TransportModelDto { Name = n, Type = (int)TransportModelType.Bus, Class = (int)TransportModelClass.Comfort, TransportManufacturerId = make.Id },
            d => models.CreateFromGrid(d), d => models.UpdateFromGrid(d), d => models.DeleteFromGrid(d),
            (a, s) => models.GetFiltered(a, s), d => d.Name, (d, n) => d.Name = n, "Такая модель ТС уже добавлена в систему");

        var (_, rows) = await models.GetFiltered(new LoadDataArgs { Sorts = [] }, kept.Name);
        // Filtered rows carry readable labels for type and class, plus the manufacturer's name.
        Assert.Equal(("Автобус", "Комфорт", make.Name), (rows[0].TypeString, rows[0].ClassString, rows[0].TransportManufacturerName));
        // The same name and manufacturer with a different type is accepted, so uniqueness takes
        // the type into account.
        Assert.False((await models.CreateFromGrid(new TransportModelDto { Name = kept.Name, Type = (int)TransportModelType.Truck, TransportManufacturerId = make.Id })).IsRight);
        // GetForComboBoxFull keeps the manufacturer id on each entry.
        Assert.Contains(await models.GetForComboBoxFull(), c => c.Id == kept.Id && c.TransportManufacturerId == make.Id);
    }

    [Fact]
    public async Task TypePasses_and_the_limited_combo_box_keeps_the_initiators_quota_types()
    {
        var types = Service<TypePassService>();
        var kept = await Exercise(n => new TypePassDto { Name = n, Description = "описание" }, d => types.CreateFromGrid(d),
            d => types.UpdateFromGrid(d), d => types.DeleteFromGrid(d), (a, s) => types.GetFiltered(a, s, null), d => d.Name,
            (d, n) => d.Name = n, null);

        var initiator = await host.AddUser(RoleEnum.Initiator);
        await using var scope = host.Scope(initiator);
        await scope.ServiceProvider.GetRequiredService<QuotaService>().CreateFromGrid(new QuotaDto { InitiatorId = initiator.Id, TypePassId = kept.Id, CountTransports = 1 });

        // A limited list for an initiator keeps only the pass types that initiator holds a quota
        // for, here just the kept one.
        Assert.Equal(kept.Id, Assert.Single(await types.GetForComboBox(limited: true, initiatorId: initiator.Id)).Id);
        // The unlimited list holds every pass type, so it has more than one row.
        Assert.True((await types.GetForComboBox()).Count > 1);
        // The third filter argument, the initiator id, narrows the list in the same way.
        Assert.Equal(kept.Id, Assert.Single((await types.GetFiltered(new LoadDataArgs { Sorts = [] }, "", initiator.Id)).Item2).Id);
    }
}

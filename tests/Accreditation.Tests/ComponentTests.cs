/*
 * Renders the core Blazor components with bUnit in one BunitContext per test class instance, which
 * has Radzen services and loose JS interop, then checks markup, bound values and callbacks. The
 * mask test sets up the wrapper's JS module and adds a handler that keeps the module import
 * unfinished until it is completed by hand. That way the component's first render happens before
 * the module arrives, as it does in a browser. Probe exposes the cancellation token of
 * ApplicationComponentBase so that disposal can be observed.
 */
using System.Text.Json;
using Accreditation.Core.Components;
using Accreditation.Core.Dto;
using Bunit;
using IMaskJsWrapper;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;

namespace Accreditation.Tests;

/// <summary>
/// The Blazor components, rendered as a host renders them.
/// </summary>
public sealed class ComponentTests : IDisposable
{
    private readonly BunitContext _context = new();

    public ComponentTests()
    {
        // Loose mode answers JS calls nobody planned for with default results, instead of failing
        // the render on each Radzen interop call.
        _context.JSInterop.Mode = JSRuntimeMode.Loose;
        _context.Services.AddRadzenComponents();
    }

    public void Dispose() => _context.Dispose();

    [Fact]
    public void PrimaryGrid_shows_a_page_of_ten_rows_and_the_russian_paging_summary()
    {
        // 25 rows at ten per page give ceil(25 / 10) = 3 pages, and page 1 holds rows 1 to 10, so
        // the tenth name is on it.
        var subjects = Enumerable.Range(1, 25).Select(i => new SubjectDto { Id = i, Name = $"Объект {i}" }).ToList();
        RenderFragment columns = b =>
        {
            b.OpenComponent<RadzenDataGridColumn<SubjectDto>>(0);
            b.AddAttribute(1, nameof(RadzenDataGridColumn<SubjectDto>.Property), nameof(SubjectDto.Name));
            b.CloseComponent();
        };

        var grid = _context.Render<PrimaryGrid<SubjectDto>>(p => p.Add(g => g.Data, subjects).Add(g => g.Columns, columns));

        Assert.Equal(10, grid.FindAll("tbody tr").Count);
        Assert.Contains("Объект 10", grid.Find("tbody").TextContent);
        Assert.Equal("Страница 1 из 3. Элементов: 25", grid.FindAll(".rz-pager-summary")[0].TextContent.Trim());
    }

    [Fact]
    public void ComboBox_lists_items_by_name_and_binds_the_id()
    {
        List<ComboBoxDto> colors = [new() { Id = 1, Name = "Белый" }, new() { Id = 2, Name = "Чёрный" }];
        int? bound = null;

        // ValueChanged receives the Id of the chosen item, so clicking the second entry must
        // report 2.
        var box = _context.Render<ComboBox<int?>>(p => p.Add(c => c.Data, colors).Add(c => c.ValueChanged, v => bound = v));
        box.Find("li[aria-label='Чёрный']").Click();

        Assert.Equal(["Белый", "Чёрный"], box.FindAll("li.rz-dropdown-item").Select(li => li.TextContent.Trim()));
        Assert.Equal(2, bound);
    }

    [Fact]
    public void ResetFiltersButton_is_an_outlined_clear_icon_that_raises_its_click()
    {
        var clicked = false;

        var button = _context.Render<ResetFiltersButton>(p => p.Add(b => b.Click, _ => clicked = true));
        button.Find("button").Click();

        Assert.Contains("rz-variant-outlined", button.Find("button").ClassName);
        Assert.Equal("highlight_off", button.Find("i").TextContent);
        Assert.True(clicked);
    }

    [Fact]
    public async Task MaskJsInput_masks_its_input_through_the_module_and_passes_on_only_filled_commits()
    {
        const string path = "./_content/IMaskJsWrapper/maskJsWrapper.js";
        var module = _context.JSInterop.SetupModule(path);
        // This reference comes from the module set up above, so the pending import can later be
        // completed with it.
        var moduleReference = await _context.JSInterop.JSRuntime.InvokeAsync<IJSObjectReference>("import", path);
        // As in a browser, the import is still pending when the first render is done.
        var pendingImport = new PendingImport(path);
        // This handler matches only an import of this path, and the component's import task stays
        // unfinished until Complete is called.
        _context.JSInterop.AddInvocationHandler(pendingImport);
        MaskResult? committed = null;

        var input = _context.Render<MaskJsInput>(p => p
            .Add(m => m.Name, "plate")
            .Add(m => m.Mask, "/^\\d+$/")
            .Add(m => m.Definitions, new Dictionary<char, object> { ['x'] = "[АВ]" })
            .Add(m => m.ToUpperCase, true)
            .Add(m => m.OnMaskCommit, r => committed = r));
        // Completing the import on the renderer's dispatcher lets the component finish its setup
        // and call mask.
        await input.InvokeAsync(() => pendingImport.Complete(moduleReference));

        input.WaitForAssertion(() => module.VerifyInvoke("mask"));
        var mask = module.VerifyInvoke("mask").Arguments;
        // The mask arrives with its surrounding slashes removed. The definitions travel as a JSON
        // string, which is why argument 3 is deserialized before the check.
        Assert.Equal(["plate", "^\\d+$", true], mask.Take(3));
        Assert.Equal("[АВ]", JsonSerializer.Deserialize<Dictionary<string, string>>((string)mask[3]!)!["x"]);
        Assert.Equal(true, mask[4]);

        input.Find("input").Input("12");
        Assert.Equal(["plate", "12"], module.VerifyInvoke("updateValue").Arguments);

        // A commit with no value is not passed on; only the filled result reaches OnMaskCommit.
        await input.InvokeAsync(() => input.Instance.MaskCommit(new MaskResult()));
        Assert.Null(committed);
        await input.InvokeAsync(() => input.Instance.MaskCommit(new MaskResult { Value = "12", UnMaskedValue = "12" }));
        Assert.Equal("12", committed?.Value);
    }

    [Fact]
    public async Task Disposing_an_ApplicationComponentBase_cancels_its_token()
    {
        var probe = _context.Render<Probe>();
        var token = probe.Instance.Token;

        // Disposing the rendered Probe must cancel the token that was read before disposal.
        await _context.DisposeComponentsAsync();

        Assert.True(token.IsCancellationRequested);
    }

    private sealed class PendingImport(string path)
        : JSRuntimeInvocationHandlerBase<IJSObjectReference>(i => i.Identifier == "import" && Equals(i.Arguments[0], path), false)
    {
        public void Complete(IJSObjectReference module) => SetResultBase(module);
    }

    private class Probe : ApplicationComponentBase
    {
        public CancellationToken Token => CancellationToken;
    }
}

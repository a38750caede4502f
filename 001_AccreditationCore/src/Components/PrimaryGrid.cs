/*
 * A data grid preset with shared defaults: single selection and editing, resizable sortable
 * columns, paging with Russian texts and pagers above and below.
 */
using Microsoft.AspNetCore.Components;
using Radzen;
using Radzen.Blazor;

namespace Accreditation.Core.Components;

/// <summary>
/// Lets nested columns infer TItem from the grid instead of naming it.
/// </summary>
[CascadingTypeParameter(nameof(TItem))]
public class PrimaryGrid<TItem> : RadzenDataGrid<TItem>
{
    public PrimaryGrid()
    {
        PagerAlwaysVisible = true;
        AllowColumnResize = true;
        AllowRowSelectOnRowClick = true;
        ShowEmptyMessage = false;
        AllowSorting = true;
        AllowPaging = true;
        ShowPagingSummary = true;
        PageSizeOptions = new[] { 10, 20, 50, 100, 200, 500 };
        // Placeholders: current page, page count, item count.
        PagingSummaryFormat = "Страница {0} из {1}. Элементов: {2}";
        PageSizeText = "элементов на странице";
        GroupPanelText = "Переместите сюда заголовок столбца, чтобы сгруппировать записи по этому столбцу";
        GridLines = DataGridGridLines.Both;
        EditMode = DataGridEditMode.Single;
        SelectionMode = DataGridSelectionMode.Single;
        PagerPosition = PagerPosition.TopAndBottom;
        PagerHorizontalAlign = HorizontalAlign.Center;
    }
}

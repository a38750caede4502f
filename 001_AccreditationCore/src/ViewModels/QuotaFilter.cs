/*
 * Extends BaseFilter with a non-nullable search string and an optional InitiatorId, null by
 * default.
 */
using Accreditation.Core.Models;
using Radzen;

#nullable enable
namespace Accreditation.Core.ViewModels;

public record QuotaFilter(
    LoadDataArgs GridArgs,
    string SearchString,
    int? InitiatorId = null
) : BaseFilter(GridArgs, SearchString);

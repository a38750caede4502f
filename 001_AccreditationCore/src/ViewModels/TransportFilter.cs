/*
 * Extends BaseFilter with optional RequestId and Approved values, both null unless given, and a
 * non-nullable search string.
 */
using Accreditation.Core.Models;
using Radzen;

#nullable enable
namespace Accreditation.Core.ViewModels;

public record TransportFilter(
    LoadDataArgs GridArgs,
    string SearchString,
    int? RequestId = null,
    bool? Approved = null
) : BaseFilter(GridArgs, SearchString);

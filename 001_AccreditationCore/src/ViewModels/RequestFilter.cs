using Radzen;

#nullable enable
namespace Accreditation.Core.ViewModels;

/// <summary>
/// RequestId may be null; Status -1 keeps every status. Search text passes to BaseFilter.
/// </summary>
public record RequestFilter(LoadDataArgs GridArgs, int? RequestId, string SearchString, int Status) : BaseFilter(GridArgs, SearchString);

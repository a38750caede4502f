/*
 * Extends BaseFilter with an optional TicketId and an int Status, and passes the search text
 * through.
 */
using Radzen;

#nullable enable
namespace Accreditation.Core.ViewModels;

public record TechTicketFilter(LoadDataArgs GridArgs, int? TicketId, string SearchString, int Status) : BaseFilter(GridArgs, SearchString);

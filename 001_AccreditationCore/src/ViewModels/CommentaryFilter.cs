/*
 * Holds only a TechTicketId and, unlike the other filters, carries no grid arguments.
 */
#nullable enable
namespace Accreditation.Core.ViewModels;

public record CommentaryFilter(
    int TechTicketId
);

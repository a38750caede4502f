/*
 * Carries a comment with its text, creation time, author name and an optional tech ticket link.
 */
namespace Accreditation.Core.Dto;

public class CommentaryDto : BaseDto
{
    public DateTime CreatedOn { get; set; }
    public int? TechTicketId { get; set; }

    public string Text { get; set; } = string.Empty;
    public string CreatedByName { get; set; } = string.Empty;
}

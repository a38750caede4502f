/*
 * A timestamped text comment by an optional user, optionally attached to a tech ticket through
 * TechTicketId.
 */
namespace Accreditation.Core.Models;

public class Commentary : BaseModel
{
    public required DateTime CreatedOn { get; set; }

    public User? CreatedBy { get; set; }

    public int? CreatedById { get; set; }

    public TechTicket? TechTicket { get; set; }

    public int? TechTicketId { get; set; }

    public string Text { get; set; } = string.Empty;
}

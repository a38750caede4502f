/*
 * A support ticket with a status, creator, optional responsible user, theme and text, plus its
 * comment thread. Version is a byte array that defaults to empty rather than null.
 */
using Accreditation.Core.Enums;

namespace Accreditation.Core.Models;

public class TechTicket : BaseModel
{
    public TechTicketStatus Status { get; set; }

    public DateTime CreatedOn { get; set; }

    public User? CreatedBy { get; set; }

    public int? CreatedById { get; set; }

    public User? Responsible { get; set; }

    public int? ResponsibleId { get; set; }

    public string Theme { get; set; } = string.Empty;

    public string Text { get; set; } = string.Empty;

    public byte[] Version { get; set; } = [];

    public ICollection<Commentary> Commentaries { get; set; } = new List<Commentary>();
}

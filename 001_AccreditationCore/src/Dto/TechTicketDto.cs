/*
 * Carries a tech ticket's theme, text, author, responsible person and concurrency version. The
 * status is stored as a nullable integer and shown as text through the TechTicketStatus enum.
 */
using Accreditation.Core.Enums;

namespace Accreditation.Core.Dto;

public class TechTicketDto : BaseDto
{
    public int? Status { get; set; }
    /// <summary>
    /// Null gives an empty string; otherwise the integer is cast to TechTicketStatus and converted
    /// with ToStringFast.
    /// </summary>
    public string StatusString => Status.HasValue ? ((TechTicketStatus)Status.Value).ToStringFast() : string.Empty;
    public DateTime CreatedOn { get; set; }

    public int? ResponsibleId { get; set; }

    public string Theme { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
    public string CreatedByName { get; set; } = string.Empty;
    public string ResponsibleName { get; set; } = string.Empty;

    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    public byte[] Version { get; set; } = [];
}

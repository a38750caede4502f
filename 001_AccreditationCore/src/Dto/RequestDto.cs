/*
 * Carries a request with the foreign-key ids of its initiator, status, security status and three
 * responsible parties. Each id is paired with a name string for display. The Version bytes are
 * passed through the mapper in both directions.
 */
namespace Accreditation.Core.Dto;

public class RequestDto : BaseDto
{
    public int? InitiatorId { get; set; }
    public DateTime CreatedOn { get; set; }
    public int? StatusId { get; set; }
    public int? SecurityStatusId { get; set; }
    public int? ResponsibleManagementServiceId { get; set; }
    public int? ResponsibleSecurityManagementId { get; set; }
    public int? ResponsibleForPrintingId { get; set; }
    public string? Comment { get; set; }

    public string InitiatorName { get; set; } = string.Empty;
    public string StatusName { get; set; } = string.Empty;
    public string SecurityStatusName { get; set; } = string.Empty;
    public string ResponsibleManagementServiceName { get; set; } = string.Empty;
    public string ResponsibleSecurityManagementName { get; set; } = string.Empty;
    public string ResponsibleForPrintingName { get; set; } = string.Empty;
    /// <summary>
    /// Starts as an empty array, not null, so a new DTO always has a value here.
    /// </summary>
    public byte[] Version { get; set; } = [];
}

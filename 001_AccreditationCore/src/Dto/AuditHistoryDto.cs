/*
 * Carries one audit history entry as a timestamp, the author's display name and a recorded value.
 */
namespace Accreditation.Core.Dto;

public class AuditHistoryDto : BaseDto
{
    public DateTime CreatedOn { get; set; }
    public string CreatedByName { get; set; } = string.Empty;
    public string Value { get; set; } = string.Empty;
}

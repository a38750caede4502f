/*
 * Carries a transport quota for an initiator and pass type, with the total, used and remaining
 * counts.
 */
namespace Accreditation.Core.Dto;

public class QuotaDto : BaseDto
{
    public int? InitiatorId { get; set; }
    public int? TypePassId { get; set; }
    public int CountTransports { get; set; }
    public int UsedCountTransports { get; set; }
    /// <summary>
    /// Computed on each read and has no setter, so it is never stored; for example 10 total and 3
    /// used gives 7, and it goes negative when used exceeds the total.
    /// </summary>
    public int AvailableCount => CountTransports - UsedCountTransports;

    public string InitiatorName { get; set; } = string.Empty;
    public string TypePassName { get; set; } = string.Empty;
}

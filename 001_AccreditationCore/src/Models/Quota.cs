/*
 * Allowance for an optional initiator and pass type, holding a total vehicle count and the count
 * already used.
 */
namespace Accreditation.Core.Models;

public class Quota : BaseModel
{
    public User? Initiator { get; set; }

    public int? InitiatorId { get; set; }

    public TypePass? TypePass { get; set; }

    public int? TypePassId { get; set; }

    public int CountTransports { get; set; }

    public int UsedCountTransports { get; set; }
}

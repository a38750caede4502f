/*
 * A named pass type with a description, linked both to the vehicles holding that pass and to the
 * quotas set for it.
 */
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Models;

public class TypePass : BaseModel, IHasName
{
    public string Name { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;

    public ICollection<Transport> TransportPasses { get; set; } = new List<Transport>();

    public ICollection<Quota> QuotaTypePasses { get; set; } = new List<Quota>();
}

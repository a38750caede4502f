/*
 * A vehicle make by name, owning the models defined under it and linked to the vehicles recorded
 * with that make.
 */
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Models;

public class TransportManufacturer : BaseModel, IHasName
{
    public string Name { get; set; } = string.Empty;

    public ICollection<TransportModel> Models { get; set; } = new List<TransportModel>();

    public ICollection<Transport> Transports { get; set; } = new List<Transport>();
}

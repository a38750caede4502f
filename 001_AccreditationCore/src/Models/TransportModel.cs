/*
 * A vehicle model name under an optional manufacturer, with optional type and class values from
 * enums, linked to the vehicles recorded with this model.
 */
using Accreditation.Core.Enums;
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Models;

public class TransportModel : BaseModel, IHasName
{
    public string Name { get; set; } = string.Empty;

    public TransportManufacturer? TransportManufacturer { get; set; }

    public int? TransportManufacturerId { get; set; }

    public TransportModelType? Type { get; set; }

    public TransportModelClass? Class { get; set; }

    public ICollection<Transport> Transports { get; set; } = new List<Transport>();
}

/*
 * A named colour, referenced by the vehicles recorded in that colour.
 */
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Models;

public class HtmlColor : BaseModel, IHasName
{
    public string Name { get; set; } = string.Empty;

    public ICollection<Transport> Transports { get; set; } = new List<Transport>();
}

/*
 * A party that vehicles are attached to, holding a code, short and full names, an address, a
 * contact person and contact data, plus the list of its vehicles.
 */
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Models;

public class Subject : BaseModel, IHasName
{
    public string Code { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public string FullName { get; set; } = string.Empty;

    public string Address { get; set; } = string.Empty;

    public string ContactPerson { get; set; } = string.Empty;

    public string ContactData { get; set; } = string.Empty;

    public ICollection<Transport> Transports { get; set; } = new List<Transport>();
}

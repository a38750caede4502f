/*
 * A named security status, linked to the requests that reference it.
 */
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Models;

public class SecurityStatus : BaseModel, IHasName
{
    public string Name { get; set; } = string.Empty;

    public ICollection<Request> RequestsInStatus { get; set; } = new List<Request>();
}

/*
 * A named workflow status with an integer Index and a Positive flag, linked to the requests that
 * reference it.
 */
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Models;

public class Status : BaseModel, IHasName
{
    public string Name { get; set; } = string.Empty;

    public int Index { get; set; }

    public bool Positive { get; set; }

    public ICollection<Request> RequestsInStatus { get; set; } = new List<Request>();
}

/*
 * Base entity that gives every derived model an integer Id satisfying IHasId.
 */
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Models;

public class BaseModel : IHasId
{
    public int Id { get; set; }
}

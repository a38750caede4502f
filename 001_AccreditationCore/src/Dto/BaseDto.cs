/*
 * Gives every DTO in this namespace an integer Id through IHasId.
 */
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Dto;

public class BaseDto : IHasId
{
    public int Id { get; set; }
}

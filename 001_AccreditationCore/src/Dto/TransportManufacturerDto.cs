/*
 * Holds a transport manufacturer's id and name.
 */
using System.ComponentModel;

namespace Accreditation.Core.Dto;

public class TransportManufacturerDto : BaseDto
{
    [DisplayName("Название")]
    public string Name { get; set; } = string.Empty;
}

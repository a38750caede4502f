/*
 * Holds a security status's id and name.
 */
using System.ComponentModel;

namespace Accreditation.Core.Dto;

public class SecurityStatusDto : BaseDto
{
    [DisplayName("Название")]
    public string Name { get; set; } = string.Empty;
}

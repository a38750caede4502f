/*
 * Holds a pass type's name and description.
 */
using System.ComponentModel;
namespace Accreditation.Core.Dto;

public class TypePassDto : BaseDto
{
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
}

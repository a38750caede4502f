/*
 * Carries a status with its ordering index, a positive flag and a name.
 */
namespace Accreditation.Core.Dto;

public class StatusDto : BaseDto
{
    public int Index { get; set; }
    public bool Positive { get; set; }
    public string Name { get; set; } = string.Empty;
}

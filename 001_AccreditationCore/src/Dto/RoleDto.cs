using System.ComponentModel;

namespace Accreditation.Core.Dto;

/// <summary>
/// Role reference entry with a display caption for grids.
/// </summary>
public class RoleDto : BaseDto
{
    [DisplayName("Название")]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Identity's concurrency token, carried between screens so an update matches the stored row.
    /// </summary>
    public string? ConcurrencyStamp { get; set; }
}

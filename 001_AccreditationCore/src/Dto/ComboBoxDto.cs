/*
 * Holds an id and name pair for selection lists.
 */
using System.ComponentModel;

namespace Accreditation.Core.Dto;

public class ComboBoxDto : BaseDto
{
    [DisplayName("Название")]
    public string Name { get; set; } = string.Empty;
}

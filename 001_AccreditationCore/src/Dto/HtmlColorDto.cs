/*
 * Holds a color's id and name for display and editing.
 */
using System.ComponentModel;

namespace Accreditation.Core.Dto;

public class HtmlColorDto: BaseDto
{
    [DisplayName("Название")]
    public string Name { get; set; } = string.Empty;
}

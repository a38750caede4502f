/*
 * A record of one email: its creation time, theme, text and address.
 */
namespace Accreditation.Core.Models;

public class EmailLog : BaseModel
{
    public required DateTime CreatedOn { get; set; }

    public string Theme { get; set; } = string.Empty;

    public string Text { get; set; } = string.Empty;

    public string Email { get; set; } = string.Empty;
}

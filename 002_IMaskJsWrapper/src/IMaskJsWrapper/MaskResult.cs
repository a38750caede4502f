/*
 * Holds the masked and unmasked text that the script sends to MaskCommit.
 */
namespace IMaskJsWrapper;

public class MaskResult
{
    public string Value { get; set; } = string.Empty;
    public string UnMaskedValue { get; set; } = string.Empty;
}

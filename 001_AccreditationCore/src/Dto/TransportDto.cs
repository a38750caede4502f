/*
 * Describes one vehicle on a request: plate number, manufacturer, model, color, subject and pass
 * type. Each of these is held as a nullable id plus a display name. It also holds the approval and
 * issue flags with their times, photo entries, and fields taken from the parent request.
 */
namespace Accreditation.Core.Dto;

public class TransportDto : BaseDto
{
    public int? RequestId { get; set; }
    public string GovNumber { get; set; } = string.Empty;
    /// <summary>
    /// Flags that GovNumber is non-standard. Nothing in this class checks the number's format.
    /// </summary>
    public bool IsGovNumberNonStandard { get; set; }
    public int? TransportManufacturerId { get; set; }
    public int? TransportModelId { get; set; }
    public int? HtmlColorId { get; set; }
    public int? SubjectId { get; set; }
    /// <summary>
    /// Approved and Issued each have their own nullable timestamp, and the class does not link a
    /// flag to its timestamp.
    /// </summary>
    public bool Approved { get; set; }
    public DateTime? ApprovedOn { get; set; }
    public bool Issued { get; set; }
    public DateTime? IssuedOn { get; set; }

    public int? TypePassId { get; set; }

    public string TransportManufacturerName { get; set; } = string.Empty;
    public string TransportModelName { get; set; } = string.Empty;
    public string HtmlColorName { get; set; } = string.Empty;
    public string SubjectName { get; set; } = string.Empty;
    public string Functional { get; set; } = string.Empty;

    /// <summary>
    /// Starts as an empty list, so callers can add entries without a null check.
    /// </summary>
    public List<string> Photos { get; set; } = [];
    public string IssuedByName { get; set; } = string.Empty;
    /// <summary>
    /// These three strings describe the parent request and sit alongside RequestId.
    /// </summary>
    public string RequestEntityLink { get; set; } = string.Empty;
    public string RequestInitiatorName { get; set; } = string.Empty;

    public string RequestStatusName { get; set; } = string.Empty;

    public string TypePassName { get; set; } = string.Empty;
    public string RecipientName { get; set; } = string.Empty;
}

/*
 * An accreditation request: its initiator, creation time, workflow and security statuses, the
 * users responsible at each stage, an optional comment, and the vehicles it covers.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Accreditation.Core.Models;

public class Request : BaseModel
{
    public User? Initiator { get; set; }

    public int? InitiatorId { get; set; }

    public required DateTime CreatedOn { get; set; }

    public Status? Status { get; set; }

    public int? StatusId { get; set; }

    public SecurityStatus? SecurityStatus { get; set; }

    public int? SecurityStatusId { get; set; }

    public User? ResponsibleManagementService { get; set; }

    public int? ResponsibleManagementServiceId { get; set; }

    public User? ResponsibleSecurityManagement { get; set; }

    public int? ResponsibleSecurityManagementId { get; set; }

    public User? ResponsibleForPrinting { get; set; }

    public int? ResponsibleForPrintingId { get; set; }

    public string? Comment { get; set; }

    /// <summary>
    /// Computed and not stored; for Id 42 it yields an anchor with href "/42" and text "42" that
    /// opens in a new tab.
    /// </summary>
    [NotMapped]
    public string EntityLink => $"<a href=\"/{Id}\" target=\"_blank\">{Id}</a>";

    public byte[] Version { get; set; } = [];

    public ICollection<Transport> Transports { get; set; } = new List<Transport>();
}

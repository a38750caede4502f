/*
 * One audit entry: which field of which entity, identified by EntityType and EntityId, held which
 * value, when it was recorded and by which optional user.
 */
using Accreditation.Core.Enums;
using Accreditation.Core.Interfaces;

namespace Accreditation.Core.Models;

public class AuditHistory : BaseModel
{
    public required DateTime CreatedOn { get; set; }

    public User? CreatedBy { get; set; }

    public int? CreatedById { get; set; }

    public EntityType EntityType { get; set; }

    public int EntityId { get; set; }

    public string EntityField { get; set; } = string.Empty;

    public string Value { get; set; } = string.Empty;
}

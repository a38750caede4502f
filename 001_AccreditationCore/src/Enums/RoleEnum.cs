// ReSharper disable InconsistentNaming

namespace Accreditation.Core.Enums;

/// <summary>
/// Возможные роли (привязано к таблице Roles)
/// </summary>
public enum RoleEnum
{
    /// <summary>
    /// Values are the Roles table keys and must stay in step with it.
    /// </summary>
    Admin = 1,
    Initiator = 2,
    Service = 3,
    Security = 4,
    PrintAndIssue = 5,
}

/*
 * Application user built on Identity's integer-keyed user, with one optional role stored as
 * RoleId. Role checks and the login host all come from RoleId cast to RoleEnum, so role row ids
 * have to match the enum's values. The collections hold the requests, tickets, comments,
 * transports, audit entries and quotas linked to the user.
 */
using Accreditation.Core.Enums;
using Accreditation.Core.Interfaces;

using Microsoft.AspNetCore.Identity;

using System.ComponentModel.DataAnnotations.Schema;

namespace Accreditation.Core.Models;

public class User : IdentityUser<int>, IHasId, IHasName
{
    public Role? Role { get; set; }

    public int? RoleId { get; set; }

    /// <summary>
    /// Computed, not stored: RoleId cast directly to the enum, or null when no role is set.
    /// </summary>
    [NotMapped]
    public RoleEnum? RoleEnum => RoleId.HasValue ? (RoleEnum)RoleId.Value : null;

    public string FullName { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public string Comment { get; set; } = string.Empty;

    public string CardFile { get; set; } = string.Empty;

    public string AgreementFile { get; set; } = string.Empty;

    /// <summary>
    /// Throws when no role is set. Initiator maps to one host, and Admin, Service, Security and
    /// PrintAndIssue map to another. Any other value, including an id with no enum member, maps to
    /// an empty string.
    /// </summary>
    public string GetValidLoginUrl()
    {
        if (RoleId is null)
        {
            throw new InvalidOperationException("У пользователя не указана роль");
        }

        return RoleEnum switch
        {
            Enums.RoleEnum.Initiator => "initiators.example",
            Enums.RoleEnum.Admin or Enums.RoleEnum.Service or Enums.RoleEnum.Security or Enums.RoleEnum.PrintAndIssue => "staff.example",
            _ => string.Empty,
        };
    }

    /// <summary>
    /// False when no role is set or when no roles are passed; otherwise true if the user's role is
    /// among those given.
    /// </summary>
    public bool HasRole(params RoleEnum[] roles)
        => RoleId.HasValue && roles.Contains((RoleEnum)RoleId);

    /// <summary>
    /// Exact negation of HasRole: true when no role is set, so a user without a role passes
    /// NotHasRole(RoleEnum.Admin).
    /// </summary>
    public bool NotHasRole(params RoleEnum[] roles)
        => !RoleId.HasValue || roles.Contains((RoleEnum)RoleId) == false;

    public ICollection<Request> InitiatorRequests { get; set; } = new List<Request>();

    public ICollection<Request> ResponsibleManagementServiceRequests { get; set; } = new List<Request>();

    public ICollection<Request> ResponsibleSecurityManagementRequests { get; set; } = new List<Request>();

    public ICollection<Request> ResponsibleForPrintingRequests { get; set; } = new List<Request>();

    public ICollection<TechTicket> CreatedByTickets { get; set; } = new List<TechTicket>();

    public ICollection<TechTicket> ResponsibleTickets { get; set; } = new List<TechTicket>();

    public ICollection<Commentary> CreatedByComments { get; set; } = new List<Commentary>();

    public ICollection<Transport> IssuedByTransports { get; set; } = new List<Transport>();

    public ICollection<AuditHistory> CreatedByAuditHistory { get; set; } = new List<AuditHistory>();

    public ICollection<Quota> QuotaInitiators { get; set; } = new List<Quota>();
}

/*
 * Holds grid paging arguments plus the entity type, id and field that select audit history rows.
 */
using Accreditation.Core.Enums;
using Accreditation.Core.Models;
using Radzen;

#nullable enable
namespace Accreditation.Core.ViewModels;

public record AuditHistoryFilter(
    LoadDataArgs GridArgs,
    EntityType Type,
    int EntityId,
    string EntityField
);

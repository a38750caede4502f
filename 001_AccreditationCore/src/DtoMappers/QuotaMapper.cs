/*
 * Converts quotas to DTOs and back through Mapperly. Going to the model drops the name strings and
 * the computed remaining count. It also leaves the Initiator and TypePass navigations unset, so
 * only the ids and counts travel back.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Riok.Mapperly.Abstractions;

namespace Accreditation.Core.DtoMappers;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
public partial class QuotaMapper : IMapper<Quota, QuotaDto>
{
    public partial QuotaDto MapToDto(Quota item);

    public partial List<QuotaDto> MapToDto(List<Quota> items);

    /// <summary>
    /// Navigations are left untouched, so mapping back never replaces
    /// related entities. The computed AvailableCount is dropped.
    /// </summary>
    [MapperIgnoreSource(nameof(QuotaDto.InitiatorName))]
    [MapperIgnoreSource(nameof(QuotaDto.TypePassName))]
    [MapperIgnoreSource(nameof(QuotaDto.AvailableCount))]
    [MapperIgnoreTarget(nameof(Quota.Initiator))]
    [MapperIgnoreTarget(nameof(Quota.TypePass))]
    public partial Quota MapToModel(QuotaDto item);

    /// <summary>
    /// Uses the same exclusions on an existing entity. Its loaded navigations stay as they were,
    /// and only InitiatorId, TypePassId and the two counts change. For example, 10 total and 3 used
    /// copies only 10 and 3; the 7 remaining is recomputed on the next read.
    /// </summary>
    [MapperIgnoreSource(nameof(QuotaDto.InitiatorName))]
    [MapperIgnoreSource(nameof(QuotaDto.TypePassName))]
    [MapperIgnoreSource(nameof(QuotaDto.AvailableCount))]
    [MapperIgnoreTarget(nameof(Quota.Initiator))]
    [MapperIgnoreTarget(nameof(Quota.TypePass))]
    public partial void MapToModel(QuotaDto itemDto, Quota item);

    /// <summary>
    /// Maps each element through the single-item model mapping, so the same exclusions apply.
    /// </summary>
    public partial List<Quota> MapToModel(List<QuotaDto> items);
}

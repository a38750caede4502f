/*
 * Converts between audit history entities and DTOs through a Mapperly-generated partial class. The
 * Target strategy makes Mapperly report any target member left without a source. The list
 * overloads map each element with the single-item methods. The in-place overload copies onto an
 * existing entity.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Riok.Mapperly.Abstractions;

namespace Accreditation.Core.DtoMappers;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
public partial class AuditHistoryMapper : IMapper<AuditHistory, AuditHistoryDto>
{
    /// <summary>
    /// The model's CreatedById has no DTO counterpart, so it is excluded.
    /// </summary>
    [MapperIgnoreSource(nameof(AuditHistory.CreatedById))]
    public partial AuditHistoryDto MapToDto(AuditHistory item);
    public partial List<AuditHistoryDto> MapToDto(List<AuditHistory> items);

    /// <summary>
    /// The display name exists only for reading, so it is never written back to the entity.
    /// </summary>
    [MapperIgnoreSource(nameof(AuditHistoryDto.CreatedByName))]
    public partial AuditHistory MapToModel(AuditHistoryDto item);

    [MapperIgnoreSource(nameof(AuditHistoryDto.CreatedByName))]
    public partial void MapToModel(AuditHistoryDto itemDto, AuditHistory item);

    public partial List<AuditHistory> MapToModel(List<AuditHistoryDto> items);
}

/*
 * Converts security statuses to DTOs and back through Mapperly. It provides single, list and
 * in-place forms, and no member is excluded.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Riok.Mapperly.Abstractions;

namespace Accreditation.Core.DtoMappers;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
public partial class SecurityStatusMapper : IMapper<SecurityStatus, SecurityStatusDto>
{
    public partial SecurityStatusDto MapToDto(SecurityStatus item);
    public partial List<SecurityStatusDto> MapToDto(List<SecurityStatus> items);
    public partial SecurityStatus MapToModel(SecurityStatusDto item);
    /// <summary>
    /// Copies the DTO's id and name onto an existing instance instead of creating a new one.
    /// </summary>
    public partial void MapToModel(SecurityStatusDto itemDto, SecurityStatus item);

    /// <summary>
    /// Maps each element with the single-item model mapping above.
    /// </summary>
    public partial List<SecurityStatus> MapToModel(List<SecurityStatusDto> items);
}

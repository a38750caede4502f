/*
 * Maps roles to DTOs and back through Mapperly with no exclusions. The concurrency stamp is copied
 * in both directions along with the id and name.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Riok.Mapperly.Abstractions;

namespace Accreditation.Core.DtoMappers;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
public partial class RoleMapper : IMapper<Role, RoleDto>
{
    public partial RoleDto MapToDto(Role item);
    public partial List<RoleDto> MapToDto(List<Role> items);
    public partial Role MapToModel(RoleDto item);
    /// <summary>
    /// Writes onto an existing role, so the stamp from the DTO replaces the one on the entity.
    /// </summary>
    public partial void MapToModel(RoleDto itemDto, Role item);

    public partial List<Role> MapToModel(List<RoleDto> items);
}

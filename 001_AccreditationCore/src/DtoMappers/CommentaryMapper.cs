/*
 * Converts commentaries to DTOs and back through Mapperly. Both the new-instance and in-place
 * model mappings exclude the author display name.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Riok.Mapperly.Abstractions;

namespace Accreditation.Core.DtoMappers;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
public partial class CommentaryMapper : IMapper<Commentary, CommentaryDto>
{
    public partial CommentaryDto MapToDto(Commentary item);

    public partial List<CommentaryDto> MapToDto(List<Commentary> items);

    /// <summary>
    /// CreatedByName is for display only and is dropped when building an entity.
    /// </summary>
    [MapperIgnoreSource(nameof(CommentaryDto.CreatedByName))]
    public partial Commentary MapToModel(CommentaryDto item);

    /// <summary>
    /// Updates an existing entity with the same exclusion, keeping its tracked identity.
    /// </summary>
    [MapperIgnoreSource(nameof(CommentaryDto.CreatedByName))]
    public partial void MapToModel(CommentaryDto itemDto, Commentary item);

    public partial List<Commentary> MapToModel(List<CommentaryDto> items);
}

/*
 * Maps colors to DTOs and back through Mapperly with no excluded members. Each direction has
 * single, list and in-place forms.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Riok.Mapperly.Abstractions;

namespace Accreditation.Core.DtoMappers;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
public partial class HtmlColorMapper : IMapper<HtmlColor, HtmlColorDto>
{
    public partial HtmlColorDto MapToDto(HtmlColor color);
    public partial List<HtmlColorDto> MapToDto(List<HtmlColor> color);
    public partial HtmlColor MapToModel(HtmlColorDto color);
    /// <summary>
    /// Copies the DTO onto an existing color instead of creating a new one.
    /// </summary>
    public partial void MapToModel(HtmlColorDto itemDto, HtmlColor item);

    public partial List<HtmlColor> MapToModel(List<HtmlColorDto> color);
}

/*
 * Converts requests to DTOs and back through Mapperly. Going to the DTO skips the Transports
 * collection. Going to the model, the six display names are dropped, and the six navigations and
 * Transports are left unset. This means relations change only through the id properties, while
 * Version and Comment are copied.
 */
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Riok.Mapperly.Abstractions;

namespace Accreditation.Core.DtoMappers;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
public partial class RequestMapper : IMapper<Request, RequestDto>
{
    /// <summary>
    /// The transports collection is excluded, so a request DTO never carries its vehicles.
    /// </summary>
    [MapperIgnoreSource(nameof(Request.Transports))]
    public partial RequestDto MapToDto(Request item);

    public partial List<RequestDto> MapToDto(List<Request> items);

    /// <summary>
    /// Builds a new entity from ids and scalar values only. Every navigation, and the Transports
    /// collection, stays at its default.
    /// </summary>
    [MapperIgnoreSource(nameof(RequestDto.InitiatorName))]
    [MapperIgnoreSource(nameof(RequestDto.StatusName))]
    [MapperIgnoreSource(nameof(RequestDto.SecurityStatusName))]
    [MapperIgnoreSource(nameof(RequestDto.ResponsibleManagementServiceName))]
    [MapperIgnoreSource(nameof(RequestDto.ResponsibleSecurityManagementName))]
    [MapperIgnoreSource(nameof(RequestDto.ResponsibleForPrintingName))]
    [MapperIgnoreTarget(nameof(Request.Initiator))]
    [MapperIgnoreTarget(nameof(Request.Status))]
    [MapperIgnoreTarget(nameof(Request.SecurityStatus))]
    [MapperIgnoreTarget(nameof(Request.ResponsibleManagementService))]
    [MapperIgnoreTarget(nameof(Request.ResponsibleSecurityManagement))]
    [MapperIgnoreTarget(nameof(Request.ResponsibleForPrinting))]
    [MapperIgnoreTarget(nameof(Request.Transports))]
    public partial Request MapToModel(RequestDto item);

    /// <summary>
    /// Updates an existing entity in place with the same exclusions. Any loaded navigations and the
    /// Transports collection keep their current contents, while the ids, CreatedOn, Comment and
    /// Version are overwritten.
    /// </summary>
    [MapperIgnoreSource(nameof(RequestDto.InitiatorName))]
    [MapperIgnoreSource(nameof(RequestDto.StatusName))]
    [MapperIgnoreSource(nameof(RequestDto.SecurityStatusName))]
    [MapperIgnoreSource(nameof(RequestDto.ResponsibleManagementServiceName))]
    [MapperIgnoreSource(nameof(RequestDto.ResponsibleSecurityManagementName))]
    [MapperIgnoreSource(nameof(RequestDto.ResponsibleForPrintingName))]
    [MapperIgnoreTarget(nameof(Request.Initiator))]
    [MapperIgnoreTarget(nameof(Request.Status))]
    [MapperIgnoreTarget(nameof(Request.SecurityStatus))]
    [MapperIgnoreTarget(nameof(Request.ResponsibleManagementService))]
    [MapperIgnoreTarget(nameof(Request.ResponsibleSecurityManagement))]
    [MapperIgnoreTarget(nameof(Request.ResponsibleForPrinting))]
    [MapperIgnoreTarget(nameof(Request.Transports))]
    public partial void MapToModel(RequestDto itemDto, Request item);

    /// <summary>
    /// Maps each element through the single-item model mapping, so no navigations are set.
    /// </summary>
    public partial List<Request> MapToModel(List<RequestDto> items);
}

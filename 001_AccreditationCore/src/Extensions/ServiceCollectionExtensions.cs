/*
 * Registers the core application services, the interceptors and the entity-to-DTO mappers with the
 * dependency injection container through two extension methods. Each method validates the
 * collection, adds its registrations and returns the same collection so calls can be chained;
 * neither depends on the other having run.
 */
using Accreditation.Core.DAL.Interceptors;
using Accreditation.Core.Dto;
using Accreditation.Core.DtoMappers;
using Accreditation.Core.DtoMappers.Interfaces;
using Accreditation.Core.Models;
using Accreditation.Core.Services;
using Accreditation.Core.Services.System;
using Microsoft.Extensions.DependencyInjection;

namespace Accreditation.Core.Extensions;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddServices(this IServiceCollection services)
    {
        // A null collection throws ArgumentNullException before any registration is made.
        ArgumentNullException.ThrowIfNull(services);

        // Singletons: one instance is created and shared by every consumer for the container's
        // lifetime.
        services.AddSingleton<ExcelService>();
        services.AddSingleton<EmailService>();
        services.AddSingleton<FileStorageService>();

        // Transient: a new instance is created on every resolution, so it keeps no state between
        // consumers.
        services.AddTransient<SecurityService>();
        
        // Registered by concrete type, not by an interface, so consumers must request these exact
        // classes and all receive the same shared instance.
        services.AddSingleton<SendChangeEmailInterceptor>();
        services.AddSingleton<AuditHistoryInterceptor>();

        services.AddTransient<UserService>();
        services.AddTransient<HtmlColorService>();
        services.AddTransient<SubjectService>();
        services.AddTransient<StatusService>();
        services.AddTransient<SecurityStatusService>();
        services.AddTransient<RoleService>();
        services.AddTransient<TransportManufacturerService>();
        services.AddTransient<TransportModelService>();
        services.AddTransient<RequestService>();
        services.AddTransient<TransportService>();
        services.AddTransient<TechTicketService>();
        services.AddTransient<CommentaryService>();
        services.AddTransient<AuditHistoryService>();
        services.AddTransient<TypePassService>();
        services.AddTransient<QuotaService>();

        // Returning the same collection lets AddServices and AddMappers be chained in one
        // expression.
        return services;
    }

    /// <summary>
    /// Each mapper is bound to its closed IMapper&lt;TEntity, TDto&gt; interface, so consumers ask
    /// for the interface; adding a second mapper for the same pair would make the last registration
    /// win on single resolution.
    /// </summary>
    public static IServiceCollection AddMappers(this IServiceCollection services)
    {
        ArgumentNullException.ThrowIfNull(services);

        services.AddSingleton<IMapper<User, UserDto>, UserMapper>();
        services.AddSingleton<IMapper<HtmlColor, HtmlColorDto>, HtmlColorMapper>();
        services.AddSingleton<IMapper<Subject, SubjectDto>, SubjectMapper>();
        services.AddSingleton<IMapper<Status, StatusDto>, StatusMapper>();
        services.AddSingleton<IMapper<SecurityStatus, SecurityStatusDto>, SecurityStatusMapper>();
        services.AddSingleton<IMapper<Role, RoleDto>, RoleMapper>();
        services
            .AddSingleton<IMapper<TransportManufacturer, TransportManufacturerDto>,
                TransportManufacturerMapper>();
        services.AddSingleton<IMapper<TransportModel, TransportModelDto>, TransportModelMapper>();
        services.AddSingleton<IMapper<Request, RequestDto>, RequestMapper>();
        services.AddSingleton<IMapper<Transport, TransportDto>, TransportMapper>();
        services.AddSingleton<IMapper<TechTicket, TechTicketDto>, TechTicketMapper>();
        services.AddSingleton<IMapper<Commentary, CommentaryDto>, CommentaryMapper>();
        services.AddSingleton<IMapper<AuditHistory, AuditHistoryDto>, AuditHistoryMapper>();
        services.AddSingleton<IMapper<TypePass, TypePassDto>, TypePassMapper>();
        services.AddSingleton<IMapper<Quota, QuotaDto>, QuotaMapper>();
        return services;
    }
}

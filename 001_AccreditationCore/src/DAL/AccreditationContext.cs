/*
 * Entity Framework Core context for the accreditation data. It extends the ASP.NET Identity
 * context, with int keys for User and Role, and exposes one set per domain table. The connection
 * string and the MariaDB server version are read from DatabaseConfig when the context is
 * configured. The two injected interceptors are added to the options, so EF calls them for this
 * context's operations. Table shapes are not declared here: they come from the
 * IEntityTypeConfiguration classes in this assembly, such as the mapping classes below.
 */
using Accreditation.Core.Config;
using Accreditation.Core.DAL.Interceptors;
using Accreditation.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;

namespace Accreditation.Core.DAL;

/// <summary>
/// Контекст данных <see cref="AccreditationContext"/>
/// </summary>
public sealed class AccreditationContext(
    DbContextOptions<AccreditationContext> options,
    IOptions<DatabaseConfig> config,
    SendChangeEmailInterceptor sendChangeEmailInterceptor,
    AuditHistoryInterceptor auditHistoryInterceptor) : IdentityDbContext<User, Role, int>(options)
{
    /// <summary>
    /// Not a DbSet, so EF does not map it as a table. It starts as null! and must be assigned
    /// before any code reads it.
    /// </summary>
    public User CurrentUser { get; set; } = null!;
    public DbSet<HtmlColor> HtmlColors { get; set; } = null!;
    public DbSet<Subject> Subjects { get; set; } = null!;
    public DbSet<Status> Statuses { get; set; } = null!;
    public DbSet<SecurityStatus> SecurityStatuses { get; set; } = null!;
    public DbSet<TransportManufacturer> TransportManufacturers { get; set; } = null!;
    public DbSet<TransportModel> TransportModels { get; set; } = null!;
    public DbSet<Request> Requests { get; set; } = null!;
    public DbSet<Transport> Transports { get; set; } = null!;
    public DbSet<TechTicket> TechTickets { get; set; } = null!;
    public DbSet<Commentary> Commentaries { get; set; } = null!;
    public DbSet<AuditHistory> AuditHistories { get; set; } = null!;
    public DbSet<TypePass> TypePasses { get; set; } = null!;
    public DbSet<Quota> Quotas { get; set; } = null!;
    public DbSet<EmailLog> EmailLogs { get; set; } = null!;

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        base.OnConfiguring(optionsBuilder);

        // The options value is read each time EF configures a new context instance.
        var cfg = config.Value;

        optionsBuilder.UseMySql(
            cfg.ConnectionString,
            new MariaDbServerVersion(new Version(cfg.VersionMajor, cfg.VersionMinor, cfg.VersionBuild)),
            m =>
            {
                // Migrations are looked up in the AccreditationBlazor assembly rather than this
                // one, so migration commands must target that project.
                m.MigrationsAssembly("AccreditationBlazor");
                // Queries that Include collections run as one SQL statement per collection instead
                // of a single joined query.
                m.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery);
            }).EnableSensitiveDataLogging().EnableDetailedErrors()
            .AddInterceptors(sendChangeEmailInterceptor, auditHistoryInterceptor);
    }
    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        // This runs after the base Identity setup, so the mapping classes found here can override
        // Identity defaults such as the Role key.
        builder.ApplyConfigurationsFromAssembly(typeof(AccreditationContext).Assembly);
    }
}

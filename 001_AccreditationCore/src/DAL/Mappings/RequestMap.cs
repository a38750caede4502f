/*
 * Maps the request entity. A request has a timestamp concurrency token, a comment and a creation
 * time, and links to its initiator, its general and security statuses, and three responsible
 * parties.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class RequestMap : IEntityTypeConfiguration<Request>
{
    public void Configure(EntityTypeBuilder<Request> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        // The Version value read with the row is added to the WHERE clause of each UPDATE and
        // DELETE. If another writer changed the row in the meantime, no row matches and
        // SaveChanges throws DbUpdateConcurrencyException. EF expects the database to produce the
        // new value and reads it back after insert and update.
        builder
            .Property(b => b.Version)
            .IsConcurrencyToken()
            .ValueGeneratedOnAddOrUpdate()
            .HasDefaultValueSql("CURRENT_TIMESTAMP()");
        builder.Property(r => r.Comment);
        // The database stamps the UTC creation time on insert, and it is never sent again on
        // update.
        builder
            .Property(p => p.CreatedOn)
            .ValueGeneratedOnAdd()
            .HasDefaultValueSql("utc_timestamp()")
            .Metadata.SetAfterSaveBehavior(PropertySaveBehavior.Ignore);
        #endregion
        #region Связи
        builder
            .HasOne(p => p.Initiator)
            .WithMany(d => d.InitiatorRequests)
            .HasForeignKey(p => p.InitiatorId);
        builder
            .HasOne(p => p.Status)
            .WithMany(d => d.RequestsInStatus)
            .HasForeignKey(p => p.StatusId);
        builder
            .HasOne(p => p.SecurityStatus)
            .WithMany(d => d.RequestsInStatus)
            .HasForeignKey(p => p.SecurityStatusId);
        // Each responsible role has its own foreign key and its own inverse collection, so the
        // three role links never share one navigation.
        builder
            .HasOne(p => p.ResponsibleManagementService)
            .WithMany(d => d.ResponsibleManagementServiceRequests)
            .HasForeignKey(p => p.ResponsibleManagementServiceId);
        builder
            .HasOne(p => p.ResponsibleSecurityManagement)
            .WithMany(d => d.ResponsibleSecurityManagementRequests)
            .HasForeignKey(p => p.ResponsibleSecurityManagementId);
        builder
            .HasOne(p => p.ResponsibleForPrinting)
            .WithMany(d => d.ResponsibleForPrintingRequests)
            .HasForeignKey(p => p.ResponsibleForPrintingId);
        #endregion
    }
}

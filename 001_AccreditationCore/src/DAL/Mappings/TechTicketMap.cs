/*
 * Maps the tech ticket entity, which has a theme, text and status, a timestamp concurrency token
 * and a creation time. Each ticket links to the user who created it and to the user responsible
 * for it, and its comments are mapped from the Commentary side.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class TechTicketMap : IEntityTypeConfiguration<TechTicket>
{
    public void Configure(EntityTypeBuilder<TechTicket> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        // The stored Version must still match when a ticket is updated or deleted. If a concurrent
        // save has changed it, SaveChanges throws a concurrency exception instead of overwriting
        // the other change.
        builder
            .Property(b => b.Version)
            .IsConcurrencyToken()
            .ValueGeneratedOnAddOrUpdate()
            .HasDefaultValueSql("CURRENT_TIMESTAMP()");
        builder.Property(p => p.Theme);
        builder.Property(p => p.Text);
        builder.Property(p => p.Status);
        builder
            .Property(p => p.CreatedOn)
            .ValueGeneratedOnAdd()
            .HasDefaultValueSql("utc_timestamp()")
            .Metadata.SetAfterSaveBehavior(PropertySaveBehavior.Ignore);
        #endregion

        builder
            .HasOne(p => p.CreatedBy)
            .WithMany(d => d.CreatedByTickets)
            .HasForeignKey(p => p.CreatedById);
        // Responsible uses its own foreign key and inverse collection, kept separate from the
        // creator link.
        builder
            .HasOne(p => p.Responsible)
            .WithMany(d => d.ResponsibleTickets)
            .HasForeignKey(p => p.ResponsibleId);
    }
}

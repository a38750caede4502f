/*
 * Maps the audit history entity: a key, the changed entity's type, id, field and value, a
 * database-stamped creation time, and a required link to the user who made the change.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class AuditHistoryMap : IEntityTypeConfiguration<AuditHistory>
{
    public void Configure(EntityTypeBuilder<AuditHistory> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        // On insert the database fills CreatedOn with the UTC time. With the Ignore after-save
        // behavior, later edits to this property are never written back.
        builder
            .Property(p => p.CreatedOn)
            .ValueGeneratedOnAdd()
            .HasDefaultValueSql("utc_timestamp()")
            .Metadata.SetAfterSaveBehavior(PropertySaveBehavior.Ignore);
        #endregion
        builder.Property(g => g.EntityType);
        builder.Property(g => g.EntityId);
        builder.Property(g => g.EntityField);
        builder.Property(g => g.Value);

        builder
            .HasOne(p => p.CreatedBy)
            .WithMany(d => d.CreatedByAuditHistory)
            .HasForeignKey(p => p.CreatedById);
    }
}

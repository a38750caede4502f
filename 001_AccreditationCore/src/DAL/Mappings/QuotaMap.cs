/*
 * Maps the quota entity: an allowed transport count and a used count, linked to the initiating
 * user and to a pass type.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;
public class QuotaMap : IEntityTypeConfiguration<Quota>
{
    public void Configure(EntityTypeBuilder<Quota> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        builder.Property(p => p.CountTransports);
        // When the used count is left at 0, EF omits it on insert and the database default also
        // stores 0.
        builder.Property(p => p.UsedCountTransports).HasDefaultValue(0);
        #endregion
        builder
            .HasOne(p => p.Initiator)
            .WithMany(d => d.QuotaInitiators)
            .HasForeignKey(p => p.InitiatorId);
        builder
            .HasOne(p => p.TypePass)
            .WithMany(d => d.QuotaTypePasses)
            .HasForeignKey(p => p.TypePassId);
    }
}

/*
 * Maps TransportModel's key, name, type and class columns, and links each model to one
 * manufacturer whose Models collection holds it.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class TransportModelMap : IEntityTypeConfiguration<TransportModel>
{
    public void Configure(EntityTypeBuilder<TransportModel> builder)
    {
        builder.HasKey(b => b.Id);
        builder.Property(p => p.Name);
        builder.Property(p => p.Type);
        builder.Property(p => p.Class);
        // TransportModel has its own TransportManufacturerId, separate from the one on Transport,
        // which links directly to a manufacturer.
        builder.HasOne(p => p.TransportManufacturer).WithMany(d => d.Models).HasForeignKey(p => p.TransportManufacturerId);
    }
}

/*
 * Maps the transport manufacturer lookup entity to a table with a key and a name, using default
 * column conventions.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class TransportManufacturerMap : IEntityTypeConfiguration<TransportManufacturer>
{
    public void Configure(EntityTypeBuilder<TransportManufacturer> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        builder.Property(p => p.Name);
        #endregion
    }
}

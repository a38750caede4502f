/*
 * Maps TypePass with its key, name and description. It declares no relationships here.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class TypePassMap : IEntityTypeConfiguration<TypePass>
{
    public void Configure(EntityTypeBuilder<TypePass> builder)
    {
        builder.HasKey(b => b.Id);
        builder.Property(p => p.Name);
        builder.Property(p => p.Description);
    }
}

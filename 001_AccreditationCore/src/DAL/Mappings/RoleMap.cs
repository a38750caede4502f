/*
 * Maps the Identity role entity, keeping the key and name that the Identity base context already
 * configures.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;
public class RoleMap : IEntityTypeConfiguration<Role>
{
    public void Configure(EntityTypeBuilder<Role> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        builder.Property(p => p.Name);
        #endregion
    }
}

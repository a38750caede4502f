/*
 * Maps the security status lookup, with a key and a name. Requests point to it through their
 * SecurityStatusId.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class SecurityStatusMap : IEntityTypeConfiguration<SecurityStatus>
{
    public void Configure(EntityTypeBuilder<SecurityStatus> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        builder.Property(p => p.Name);
        #endregion
    }
}

using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;
public class StatusMap : IEntityTypeConfiguration<Status>
{
    public void Configure(EntityTypeBuilder<Status> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        builder.Property(p => p.Name);
        // With these database defaults, EF omits Index 0 and Positive false on insert, so an
        // inserted Positive of false is stored as true.
        builder.Property(p => p.Index).HasDefaultValue(0);
        builder.Property(p => p.Positive).HasDefaultValue(true);
        #endregion
    }
}

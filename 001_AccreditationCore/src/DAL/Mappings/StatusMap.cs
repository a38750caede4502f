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
        // EF omits Index 0 on insert, where the database default is the same. A bool whose default
        // is true gets true as its sentinel, so only Positive true is omitted and false is stored.
        builder.Property(p => p.Index).HasDefaultValue(0);
        builder.Property(p => p.Positive).HasDefaultValue(true);
        #endregion
    }
}

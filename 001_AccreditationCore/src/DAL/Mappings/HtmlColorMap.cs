/*
 * Maps the colour lookup entity to a table with only a key and a name, using default column
 * conventions.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class HtmlColorMap : IEntityTypeConfiguration<HtmlColor>
{
    public void Configure(EntityTypeBuilder<HtmlColor> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        builder.Property(p => p.Name);
        #endregion
    }
}

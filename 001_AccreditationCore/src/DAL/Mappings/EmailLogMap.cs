/*
 * Maps the email log entity, which stores the theme, body text and recipient address of each
 * email, together with a creation time that is set only by the database.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class EmailLogMap : IEntityTypeConfiguration<EmailLog>
{
    public void Configure(EntityTypeBuilder<EmailLog> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);

        builder
            .Property(p => p.Theme);
        builder
            .Property(p => p.Text);
        builder
            .Property(p => p.Email);

        // The database stamps CreatedOn with UTC time on insert, and EF ignores any later change
        // to it on update.
        builder
            .Property(p => p.CreatedOn)
            .ValueGeneratedOnAdd()
            .HasDefaultValueSql("utc_timestamp()")
            .Metadata.SetAfterSaveBehavior(PropertySaveBehavior.Ignore);
        #endregion
    }
}

/*
 * Maps the comment entity, with text and a database-stamped creation time. Each comment links to
 * its author and to the tech ticket it belongs to.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class CommentaryMap : IEntityTypeConfiguration<Commentary>
{
    public void Configure(EntityTypeBuilder<Commentary> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        builder.Property(p => p.Text);

        // The UTC creation time is set by the database on insert and is skipped on every later
        // update.
        builder
            .Property(p => p.CreatedOn)
            .ValueGeneratedOnAdd()
            .HasDefaultValueSql("utc_timestamp()")
            .Metadata.SetAfterSaveBehavior(PropertySaveBehavior.Ignore);
        #endregion

        builder
            .HasOne(p => p.CreatedBy)
            .WithMany(d => d.CreatedByComments)
            .HasForeignKey(p => p.CreatedById);

        // Deleting a tech ticket also deletes all of its comments in the database.
        builder
            .HasOne(p => p.TechTicket)
            .WithMany(d => d.Commentaries)
            .HasForeignKey(p => p.TechTicketId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}

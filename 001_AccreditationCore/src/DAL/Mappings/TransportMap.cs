/*
 * Maps Transport to the database: its key, scalar columns, links to request, manufacturer, model,
 * colour, subject, issuer and pass type, a photo list stored as a primitive collection, and a
 * unique plate number. Deleting a request removes its tracked transports through EF Core rather
 * than the database.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class TransportMap : IEntityTypeConfiguration<Transport>
{
    public void Configure(EntityTypeBuilder<Transport> builder)
    {
        builder.HasKey(b => b.Id);
        builder.Property(b => b.ReissueId);
        builder.Property(p => p.GovNumber);
        builder.Property(p => p.IsGovNumberNonStandard);
        builder.Property(p => p.Functional);
        // EF Core leaves this column out of an INSERT when the value equals the CLR default false,
        // so the database default true applies. A new Transport created with Approved = false is
        // therefore stored as approved.
        builder.Property(p => p.Approved).HasDefaultValue(true);
        builder.Property(p => p.Issued);
        builder.Property(p => p.IssuedOn);
        builder.Property(p => p.ApprovedOn);
        builder.Property(p => p.RecipientName);
        // ClientCascade makes EF Core mark tracked transports as Deleted when their request is
        // deleted. Transports that are not loaded are not cascaded by the database.
        builder.HasOne(p => p.Request).WithMany(d => d.Transports).HasForeignKey(p => p.RequestId).OnDelete(DeleteBehavior.ClientCascade);
        builder.HasOne(p => p.TransportManufacturer).WithMany(d => d.Transports).HasForeignKey(p => p.TransportManufacturerId);
        builder.HasOne(p => p.TransportModel).WithMany(d => d.Transports).HasForeignKey(p => p.TransportModelId);
        builder.HasOne(p => p.HtmlColor).WithMany(d => d.Transports).HasForeignKey(p => p.HtmlColorId);
        builder.HasOne(p => p.Subject).WithMany(d => d.Transports).HasForeignKey(p => p.SubjectId);
        builder.HasOne(p => p.IssuedBy).WithMany(d => d.IssuedByTransports).HasForeignKey(p => p.IssuedById);
        builder.HasOne(p => p.TypePass).WithMany(d => d.TransportPasses).HasForeignKey(p => p.TypePassId);
        // New rows with no Photos value get the SQL literal '[]', an empty list.
        builder.PrimitiveCollection(p => p.Photos).HasDefaultValueSql("'[]'");
        // Saving a second transport with an existing GovNumber fails with a unique-constraint
        // error from the database.
        builder.HasIndex(g => new {g.GovNumber}).IsUnique();
    }
}

/*
 * Registers five extra User columns. It sets no key and no relationships here, so those come from
 * conventions or other mappings, such as TransportMap's IssuedBy link.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class UserMap : IEntityTypeConfiguration<User>
{
    public void Configure(EntityTypeBuilder<User> builder)
    {
        builder.Property(p => p.Name);
        builder.Property(p => p.FullName);
        builder.Property(p => p.Comment);
        builder.Property(p => p.CardFile);
        builder.Property(p => p.AgreementFile);
    }
}

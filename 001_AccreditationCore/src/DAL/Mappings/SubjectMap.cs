/*
 * Maps the subject entity: a key plus name, code, full name, address, contact person and contact
 * data. Each is mapped by convention, with no extra constraints.
 */
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Accreditation.Core.DAL.Mappings;

public class SubjectMap : IEntityTypeConfiguration<Subject>
{
    public void Configure(EntityTypeBuilder<Subject> builder)
    {
        #region Сущность
        builder.HasKey(b => b.Id);
        builder.Property(p => p.Name);
        builder.Property(p => p.Code);
        builder.Property(p => p.FullName);
        builder.Property(p => p.Address);
        builder.Property(p => p.ContactPerson);
        builder.Property(p => p.ContactData);
        #endregion
    }
}

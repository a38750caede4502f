/*
 * Contract for a settable integer Id, the property ComboBox binds as its value.
 */
namespace Accreditation.Core.Interfaces;

public interface IHasId
{
    public int Id { get; set; }
}

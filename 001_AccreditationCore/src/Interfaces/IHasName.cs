/*
 * Contract for a settable string Name, the property ComboBox displays by default.
 */
namespace Accreditation.Core.Interfaces;

public interface IHasName
{
    public string Name { get; set; }
}

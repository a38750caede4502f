/*
 * Carries a transport model with its manufacturer link. Type and class are stored as nullable
 * integers and turned into text through their enums.
 */
using Accreditation.Core.Enums;

namespace Accreditation.Core.Dto;

public class TransportModelDto : BaseDto
{
    public string Name { get; set; } = string.Empty;

    public int? TransportManufacturerId { get; set; }
    public int? Type { get; set; }
    /// <summary>
    /// Null gives an empty string; otherwise the value is cast to TransportModelType and converted
    /// with ToStringFast.
    /// </summary>
    public string TypeString => Type.HasValue ? ((TransportModelType)Type.Value).ToStringFast() : string.Empty;
    public int? Class { get; set; }
    /// <summary>
    /// Works the same way as TypeString, but uses TransportModelClass.
    /// </summary>
    public string ClassString => Class.HasValue ? ((TransportModelClass)Class.Value).ToStringFast() : string.Empty;
    public string TransportManufacturerName { get; set; } = string.Empty;
}

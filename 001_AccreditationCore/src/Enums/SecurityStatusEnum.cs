namespace Accreditation.Core.Enums;

/// <summary>
/// Возможные изначальные причины аннулирования промыша (привязано к таблице SecurityStatus)
/// </summary>
public enum SecurityStatusEnum
{
    /// <summary>
    /// Value matches the SecurityStatus table key.
    /// </summary>
    SendedToMIA = 1
}

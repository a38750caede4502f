// ReSharper disable InconsistentNaming

using System.ComponentModel;

namespace Accreditation.Core.Enums;

/// <summary>
/// Возможные статусы Пропусков (привязано к таблице Status)
/// </summary>
public enum StatusEnum
{
    /// <summary>
    /// Numbering starts at 1, so default(StatusEnum) is 0, matching no named status; values 1 to 11
    /// are explicit, so reordering members keeps their numbers.
    /// </summary>
    Draft = 1,

    Rejected = 2,

    PartiallyRejected = 3,

    AwaitsServiceDepartmentApproval = 4,

    AwaitsSecurityDepartmentApproval = 5,

    AwaitsPrint = 6,

    Deleted = 7,

    Ready = 8,

    Issued = 9,

    SecurityRejected = 10,

    OnSecurityCheck = 11,
}

/// <summary>
/// Типовое классы ТС
/// </summary>
public enum TransportModelClass
{
    /// <summary>
    /// Description attributes hold the display text; numbering starts at 0, so an unset value reads
    /// as Economy.
    /// </summary>
    [Description("Эконом")] Economy = 0,
    [Description("Комфорт")] Comfort = 1,
    [Description("Бизнес")] Business = 2,
    [Description("Представительский")] Representative = 3,
}

/// <summary>
/// Типовое ТС (привязано к таблице TransportModels)
/// </summary>
public enum TransportModelType
{
    /// <summary>
    /// The default value 0 is Bus, so an unset field reads as Bus.
    /// </summary>
    [Description("Автобус")] Bus = 0,
    [Description("Бульдозер")] Bulldozer = 1,
    [Description("Грузовик")] Truck = 2,
    [Description("Коммунальная техника")] UtilityEquipment = 3,
    [Description("Лёгкий транспорт")] LightTransport = 4,
    [Description("Легковой")] PassengerCar = 5,
    [Description("Сельхозтехника")] AgriculturalMachinery = 6,
    [Description("Спецтехника")] SpecialEquipment = 7,
    [Description("Строительная техника")] ConstructionEquipment = 8,
    [Description("Тягач")] Tractor = 9,
    [Description("Экскаватор")] Excavator = 10,
    [Description("Другой")] Other = 11,
}

/// <summary>
/// Values start at 0, so an unset EntityType reads as Request.
/// </summary>
public enum EntityType
{
    [Description("Заявка")] Request = 0,
    [Description("Квота")] Quota = 1
}

using System;
using System.ComponentModel.DataAnnotations;
using NetEscapades.EnumGenerators;

namespace Accreditation.Core.Enums;

/// <summary>
/// The generator adds extension methods for these enums; the Display names are the labels users
/// see.
/// </summary>
/// <remarks>Возможные статусы технических обращений</remarks>
[EnumExtensions]
public enum TechTicketStatus
{
    [Display(Name = "Новое")] New,
    [Display(Name = "Назначен ответственный")] AssignedResponsible,
    [Display(Name = "Взято в работу")] InWork,
    [Display(Name = "Требуется комментарий")] NeedComment,
    [Display(Name = "Решено")] Solved,
    [Display(Name = "Отклонено")] Declined
};

[EnumExtensions]
public enum VisitInformationDateRange
{
    [Display(Name = "Сегодня")] Today,
    [Display(Name = "Вчера")] Yesterday,
    [Display(Name = "За эту неделю")] ThisWeek,
    [Display(Name = "За прошлую неделю")] LastWeek,
    [Display(Name = "За этот месяц")] ThisMonth,
    [Display(Name = "За прошлый месяц")] LastMonth,
    [Display(Name = "За этот год")] ThisYear,
    [Display(Name = "За прошлый год")] LastYear,
    [Display(Name = "За всё время")] AllTime
};

[EnumExtensions]
public enum FilterType
{
    // Текстовые
    Contains,
    StartsWith,
    EndsWith,
    // Числовые
    GreaterThan,
    LessThan,
    // Совпадения
    HasValue,
    EqualTo,
    NotEqualTo,
};

/// <summary>
/// Values are powers of two so one int can hold several roles; test membership with a bitwise AND,
/// not equality.
/// </summary>
[EnumExtensions]
[Flags]
public enum GrantedRoleType
{
    /// <summary>
    /// Anonymous is zero, so it is the empty set: HasFlag(Anonymous) is true for every value, and
    /// it cannot be detected with a bitwise AND.
    /// </summary>
    Anonymous = 0, // Гости
    Admin = 1, // Технический Администратор
    Contractor = 2, // Подрядчик
    SecurityOfficer = 4, // Сотрудник Службы Безопастности (СБ)
    FireSafety = 8, // Сотрудник Пожарной Части
    ObjectAdministrator = 16, // Администратор Объекта
    PressOffice = 32, // Сотрудник Группы Аккредитованных
    SecurityStaff = 64, // Посты Охраны СБ
    PassOffice = 128, // Сотрудник Бюро Пропусков
    Supervisor24 = 256, // Дежурный СБ 24
    Registration = 512, // Регистратура Бюро Пропусков
    Extension = 1024, // Продление Заявки на пропуск
    Editing = 2048, // Распечатка Пропусков/ТС
    Issuance = 4096, // Выдача Пропусков/ТС
    TechSupport = 8192, // Технический Сотрудник
    /// <summary>
    /// New roles must take the next free power of two (32768); reusing or reordering values changes
    /// what stored role numbers mean.
    /// </summary>
    Volunteer = 16384, // Волонтёры
}

/*
 * Carries a subject's code, short and full names, address, contact person and contact data. Each
 * property has a DisplayName attribute, which supplies the caption that DisplayName-aware bindings
 * such as grid column headers use.
 */
using System.ComponentModel;

namespace Accreditation.Core.Dto;

public class SubjectDto : BaseDto
{
    [DisplayName("Код")] public string Code { get; set; } = string.Empty;
    [DisplayName("Название")] public string Name { get; set; } = string.Empty;
    [DisplayName("Полное название")] public string FullName { get; set; } = string.Empty;
    [DisplayName("Адрес объекта")] public string Address { get; set; } = string.Empty;
    [DisplayName("Контактное лицо объекта")]
    public string ContactPerson { get; set; } = string.Empty;
    [DisplayName("Контактные данные")]
    public string ContactData { get; set; } = string.Empty;
}

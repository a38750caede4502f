// Stand-in for what NetEscapades.EnumGenerators would generate for TechTicketStatus: the one member
// the code calls, ToStringFast, giving each value's [Display(Name)] label.
namespace Accreditation.Core.Enums;

public static class TechTicketStatusExtensions
{
    public static string ToStringFast(this TechTicketStatus value) =>
        value switch
        {
            TechTicketStatus.New => "Новое",
            TechTicketStatus.AssignedResponsible => "Назначен ответственный",
            TechTicketStatus.InWork => "Взято в работу",
            TechTicketStatus.NeedComment => "Требуется комментарий",
            TechTicketStatus.Solved => "Решено",
            TechTicketStatus.Declined => "Отклонено",
            _ => value.ToString(),
        };
}

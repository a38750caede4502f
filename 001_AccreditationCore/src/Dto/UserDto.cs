/*
 * Carries a user's names, phone, email, comment and two file fields. It also holds an optional
 * role id with that role's display name.
 */
namespace Accreditation.Core.Dto;
public class UserDto: BaseDto
{
    public int? RoleId { get; set; }

    public string FullName { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string PhoneNumber { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    public string RoleName { get; set; } = string.Empty;
    public string Comment { get; set; } = string.Empty;
    public string CardFile { get; set; } = string.Empty;
    public string AgreementFile { get; set; } = string.Empty;
}

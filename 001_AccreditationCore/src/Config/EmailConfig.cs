/*
 * Mail server host and port for the Email settings section.
 */
namespace Accreditation.Core.Config;

public class EmailConfig
{
    public const string ConfigurationName = "Email";
    public string Host { get; set; } = string.Empty;
    public int Port { get; set; }
}

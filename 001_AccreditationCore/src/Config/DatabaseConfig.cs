/*
 * Settings for the Database section: a connection string and three version-number parts.
 */
namespace Accreditation.Core.Config;

public class DatabaseConfig
{
    public const string ConfigurationName = "Database";
    public string ConnectionString { get; set; } = string.Empty;
    public int VersionMajor { get; set; }
    public int VersionMinor { get; set; }
    public int VersionBuild { get; set; }
}

/*
 * Storage folder path for the FileStorage settings section; empty by default.
 */
namespace Accreditation.Core.Config;

public class FileStorageConfig
{
    public const string ConfigurationName = "FileStorage";
    public string Path { get; set; } = string.Empty;
}

using Accreditation.Core.Config;
using Microsoft.Extensions.Options;

namespace Accreditation.Core.Services.System;

/// <summary>
/// Keeps uploaded files on disk under FileStorageConfig.Path/&lt;type name&gt;/&lt;id&gt;/.
/// </summary>
public class FileStorageService(IOptions<FileStorageConfig> config)
{
    public async Task SaveAsync<T>(int id, string name, byte[] bytes)
    {
        var folder = GetFolder<T>(id);
        Directory.CreateDirectory(folder);
        await File.WriteAllBytesAsync(Path.Combine(folder, name), bytes);
    }

    /// <summary>
    /// A missing file, or an empty name, deletes nothing.
    /// </summary>
    public void Delete<T>(int id, string name)
    {
        var path = Path.Combine(GetFolder<T>(id), name);
        if (File.Exists(path))
            File.Delete(path);
    }

    public void DeleteAll<T>(int id)
    {
        var folder = GetFolder<T>(id);
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }

    private string GetFolder<T>(int id) => Path.Combine(config.Value.Path, typeof(T).Name, id.ToString());
}

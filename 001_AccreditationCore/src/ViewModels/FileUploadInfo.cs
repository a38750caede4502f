#nullable enable
namespace Accreditation.Core.ViewModels;

/// <summary>
/// An uploaded file: the name it is stored under and its content.
/// </summary>
public record FileUploadInfo(string Name, byte[] Bytes);

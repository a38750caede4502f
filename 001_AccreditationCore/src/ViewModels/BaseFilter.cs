/*
 * Holds shared grid arguments and optional search text that the other filter records extend.
 */
using Radzen;

#nullable enable
namespace Accreditation.Core.ViewModels;

public record BaseFilter(LoadDataArgs GridArgs, string? SearchString);

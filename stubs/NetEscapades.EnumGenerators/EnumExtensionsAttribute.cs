// Stand-in for the NetEscapades.EnumGenerators package, which no registry reachable here serves.
// The attribute only marks enums; the one generated member the code calls is written out beside it.
namespace NetEscapades.EnumGenerators;

[AttributeUsage(AttributeTargets.Enum)]
public sealed class EnumExtensionsAttribute : Attribute
{
}

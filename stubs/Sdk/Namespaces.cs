// Stand-in for SDK namespaces that files import without using anything from them (TJSDKTool,
// VELMENEX.IO, VELMENEX.DevKit.Platform): one internal placeholder each so the usings compile.
namespace TJSDKTool
{
    internal static class Placeholder
    {
    }
}

namespace VELMENEX.IO
{
    internal static class Placeholder
    {
    }
}

namespace VELMENEX.DevKit.Platform
{
    internal static class Placeholder
    {
    }
}

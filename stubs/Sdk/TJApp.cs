// Stand-in for the platform SDK's app information (TJApp): the store channel the build was made for,
// taken from the project's own SDKData.
using BelviNia.Data;

namespace VELMENEX.DevKit
{
    public static class TJApp
    {
        public static string channel = SDKData.ChannelId;
    }
}

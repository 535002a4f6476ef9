/*
 * Compile-time constants for the app name, distribution channel id and mini ad app key.
 */
namespace BelviNia.Data
{
    public static class SDKData
    {
        public const string AppName = "贪吃大作战";
        public const string ChannelId = "huawei";
        public const string MiniAdAppKey = "YOUR_MINI_AD_APP_KEY";
    }
}

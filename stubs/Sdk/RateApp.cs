// Stand-in for the platform SDK's store-rating helper (BelviNia.Rate.RateApp): only its channel names.
namespace BelviNia.Rate
{
    public static class RateApp
    {
        public enum Channel
        {
            oppo,
            xiaomi,
            lenovo,
            baidu,
            m4399,
            vivo,
            qihoo,
            jiuyou,
            haoyou
        }
    }
}

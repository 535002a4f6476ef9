// Stand-in for the cross-promotion SDK (TJMain): no promotion server is reachable, so no icon is ever
// ready and the other calls do nothing.
using BelviNia.TJAndroid.TJMiniAd;

namespace VELMENEX.DevKit
{
    public class TJMain
    {
        public static readonly TJMain Instance = new TJMain();

        public bool isIconReady()
        {
            return false;
        }

        public TJDataItem GetIconData()
        {
            return null;
        }

        public void ShowIconEvent()
        {
        }

        public void OpenIconUrl(TJDataItem item)
        {
        }

        public void FreshAdData(ADTYPE type)
        {
        }

        public void FreshIcon()
        {
        }
    }
}

// Stand-in for the ad SDK's remote configuration (TJCfg): no configuration server is reachable here,
// so ads are off and the data wait ends at once.
using System;

namespace VELMENEX.DevKit
{
    public static class TJCfg
    {
        /// <summary>Whether ads are switched on; off here (tests may set it).</summary>
        public static bool adOpen = false;

        /// <summary>Runs the callback once the configuration is in; there is none to wait for.</summary>
        public static void WaitForData(Action callback)
        {
            if (callback != null)
            {
                callback();
            }
        }
    }
}

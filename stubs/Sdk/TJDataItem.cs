// Stand-in for the cross-promotion SDK's icon data (TJDataItem); no icon ever arrives here.
using UnityEngine;

namespace VELMENEX.DevKit
{
    public class TJDataItem
    {
        public Sprite iconSprite;
    }
}

/*
 * EventType members have Chinese names and serve as callback keys. Place values are explicit and
 * non-sequential.
 */
namespace VELMENEX.DevKit
{
    public enum EventType
    {
        点击,
        关闭,
        曝光,
        没有广告,
        发放奖励,
        不发奖励,
        成功,
        失败,
        错误,
        取消,
        结束,
        统计
    }
}

namespace VELMENEX.DevKit.Game.AD
{
    public enum Place
    {
        LEFT = 3,
        RIGHT = 5,
        CENTER = 17,
        TOP = 48,
        BOTTOM = 80
    }
}

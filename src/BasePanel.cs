using UnityEngine;

public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// 界面显示
    /// </summary>
    public virtual void OnEnter()
    {
    }

    /// <summary>
    /// 界面暂停
    /// </summary>
    public virtual void OnPause()
    {
    }

    /// <summary>
    /// 界面继续
    /// </summary>
    public virtual void OnResume()
    {
    }

    /// <summary>
    /// 界面退出
    /// </summary>
    public virtual void OnExit()
    {
    }
}

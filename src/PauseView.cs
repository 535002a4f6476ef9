/*
 * Animates a pause panel in, freezes game time once the tween finishes, and restores time on
 * close. While the panel is fully visible and ads are enabled, it counts real time and after four
 * seconds fires an event and shows an ad unless GetIsWeekPack returns true, once per showing.
 */
using DG.Tweening;
using UnityEngine;

public class PauseView : MonoBehaviour
{
    public float noOperateTimer;
    public bool noOperate = true;

    private void Awake()
    {
        GetComponent<CanvasGroup>().alpha = 0;
        transform.localScale = Vector3.zero;
    }

    public void ShowPause()
    {
        GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
        transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            Time.timeScale = 0;
            noOperateTimer = 0;
            noOperate = true;
        });
    }

    private void Update()
    {
        if (noOperate && TJCfg.adOpen && GetComponent<CanvasGroup>().alpha == 1)
        {
            // Unscaled time is needed because timeScale is zero while paused.
            noOperateTimer += Time.unscaledDeltaTime;
            if (noOperateTimer >= 4)
            {
                if (!GameAddSet.instance.GetIsWeekPack())
                {
                    var param = new TJAds.Param();
                    TJAds.ShowNormal(param);
                }
                TJGsa.Event(new TJGsa.Param { id = "ztcp" });
                noOperateTimer = 0;
                noOperate = false;
            }
        }
    }

    public void Close()
    {
        transform.DOKill();
        GetComponent<CanvasGroup>().DOKill();
        Time.timeScale = 1;
        transform.localScale = Vector3.zero;
        GetComponent<CanvasGroup>().alpha = 0f;
    }
}

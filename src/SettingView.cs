/*
 * Shows and hides the settings panel through its CanvasGroup alpha and scale. It also toggles
 * sound through SoundManger, keeping the on and off icons in step.
 */
using DG.Tweening;
using VELMENEX.DevKit;
using UnityEngine;
using UnityEngine.UI;

public class SettingView : MonoBehaviour {

    public GameObject soundOnIcon;

    public GameObject soundOffIcon;
    void Awake()
    {
        GetComponent<CanvasGroup>().alpha = 0;
        transform.localScale = Vector3.zero;
    }
    public void ShowSetting()
    {
        // Only a volume of exactly 1 counts as on; any other value shows the off icon.
        if (SoundManger.Instance.volume == 1)
        {
            soundOnIcon.SetActive(true);
            soundOffIcon.SetActive(false);
        }
        else
        {
            soundOnIcon.SetActive(false);
            soundOffIcon.SetActive(true);
        }
        // The fade and the scale both take 0.5 seconds, starting from the hidden state set in
        // Awake or Close.
        GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        transform.DOScale(Vector3.one, 0.5f);
    }
    public void SoundSwitch()
    {
        if (SoundManger.Instance.volume== 1)
        {
            SoundManger.Instance.closeSound();
            soundOnIcon.SetActive(false);
            soundOffIcon.SetActive(true);
        }
        else
        {
            SoundManger.Instance.openSound();
            soundOnIcon.SetActive(true);
            soundOffIcon.SetActive(false);
        }
    }
    public void Close()
    {
        transform.localScale = Vector3.zero;
        GetComponent<CanvasGroup>().alpha = 0;

        // Closing plays a normal ad unless the week pack is active.
        if (!GameAddSet.instance.GetIsWeekPack())
        {
            TJAds.Param param = new TJAds.Param();
            TJAds.ShowNormal(param);
        }
    }
}

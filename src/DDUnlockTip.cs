/*
 * Fades the unlock hint in or out over half a second. Showing records FirstUnlockTip, and closing
 * deactivates the object when the fade ends.
 */
using DG.Tweening;
using UnityEngine;

public class DDUnlockTip : MonoBehaviour
{
    public void ShowUnlockTip()
    {
        gameObject.SetActive(true);
        GetComponent<CanvasGroup>().DOFade(1, 0.5f).OnComplete(
            () => {
                PlayerPrefs.SetInt("FirstUnlockTip", 1);
            });
    }

   public void Close()
    {
        GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(
            () => { gameObject.SetActive(false); });
    }
}

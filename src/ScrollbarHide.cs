/*
 * Fades a scrollbar's CanvasGroup out after a short idle period. move() shows it at full opacity
 * and restarts a 10-frame countdown, Update counts down, and pointer events hold the fade off
 * while pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollbarHide : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {
    public Scrollbar scroll;
    public CanvasGroup canvasGroup;

    int count = 10;

    bool isDonw;
    // Use this for initialization
    void Start () {
		
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        isDonw = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDonw = false;
    }

    public void move()
    {
        count = 10;
        canvasGroup.DOKill();
        canvasGroup.alpha = 1;
    }

	// Update is called once per frame
	void Update () {
        // At zero the fade starts only while alpha is exactly 1. This keeps it from restarting
        // every frame once the tween lowers alpha, and a held pointer delays it until release.
        if (count >= 0)
        {
            if (count <= 0)
            {
                if (canvasGroup.alpha == 1 && !isDonw)
                {
                    canvasGroup.DOFade(0, 0.8f).SetEase(Ease.Linear);
                }
            }
            else
            {
                count--;
            }
        }
    }
}

/*
 * Plays the coin-burst animation shown after rewards. PlayEffect makes the panel opaque and runs a
 * sequence that first resets every sprite to the local origin. It then spreads them to their
 * firstPositons entries over 0.6 to 0.8 seconds and sends them one by one, 0.05 seconds apart, to
 * the target position captured in Start. Finally it fades the panel out over 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinEffect : MonoBehaviour
{
    public Transform[] coinSprites;
    public Vector3[] firstPositons;
    public Vector3 secendPositon;
    public Transform targetCoinTrans;
    public GameObject panel;
    public CanvasGroup panelAlpha;
    // Start is called before the first frame update
    void Start()
    {
        secendPositon = targetCoinTrans.position;
    }



    public void PlayEffect()
    {
        Debug.Log("Play Coin Effect");
        panelAlpha.alpha = 1;
        StartCoroutine(WaitForSecond());
    }

    IEnumerator WaitForSecond()
    {
        for (int i = 0; i < coinSprites.Length; i++)
        {
            coinSprites[i].localPosition = Vector3.zero;
        }
        for (int i = 0; i < coinSprites.Length; i++)
        {
            // firstPositons needs at least as many entries as coinSprites.
            coinSprites[i].DOLocalMove(firstPositons[i], 0.7f + UnityEngine.Random.Range(-0.1f, 0.1f)).SetEase(Ease.OutCubic);
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < coinSprites.Length; i++)
        {
            yield return new WaitForSeconds(0.05f);
            coinSprites[i].DOMove(secendPositon, 0.5f).SetEase(Ease.InCubic);
        }
        yield return new WaitForSeconds(0.5f);
        DOTween.To(() => panelAlpha.alpha, x => panelAlpha.alpha = x, 0, 0.3f);
    }
}

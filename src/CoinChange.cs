/*
 * Shows the coin balance and animates it whenever CoinData raises CoinChangeEvent, subscribing
 * only while enabled. Each change tweens a local counter from the old value to the new one over
 * one second and rewrites the text on every update. Meanwhile a coroutine plays the coin sound
 * every 0.07 seconds until the tween completes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinChange : MonoBehaviour
{
    public Text coinNumText;
    public Transform coinTrans;

    private void Start()
    {
        coinNumText.text = CoinData.Instance.currentCoinNum.ToString();
    }
    private void OnEnable()
    {
        CoinData.CoinChangeEvent += CoinChangeEvent;
    }
    private void OnDisable()
    {
        CoinData.CoinChangeEvent -= CoinChangeEvent;
    }
    void CoinChangeEvent(int oldNum, int newNum)
    {
        int SubNum = oldNum;

        // Restarting by name keeps only one sound loop running when changes arrive in quick
        // succession.
        StopCoroutine("PlayCoinSound");
        StartCoroutine("PlayCoinSound");
        System.Func<int> getter = delegate ()
        {
            //getter为获取动画起始值函数  
            return SubNum;
        };
        System.Action<int> setter = delegate (int x)
        {
            //x 为动画中间值传递的变量  
            SubNum = x;
        };
        DOTween.To(getter, setter, newNum, 1.0f).OnUpdate(delegate () 
        {
            coinNumText.text = SubNum.ToString();
        }).OnComplete(delegate () 
        {
            StopCoroutine("PlayCoinSound");
        });
    }

    IEnumerator PlayCoinSound()
    {
        while (true)
        {
            SoundManger.Instance.PlaySound("Coin");
            yield return new WaitForSeconds(0.07f);
        }
    }

    void Update()
    {
    }
}

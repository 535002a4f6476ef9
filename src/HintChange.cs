/*
 * Keeps a label in step with the hint count: Start shows the current value, and a handler
 * subscribed to CoinData.HintChangeEvent while enabled rewrites it with each new count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HintChange : MonoBehaviour
{

    public Text hintNumText;
    public Transform hintTrans;

    void Start()
    {
        hintNumText.text = CoinData.Instance.hintNum.ToString();
    }

    void OnEnable()
    {
        CoinData.HintChangeEvent += HintChangeEvent;
    }

    void OnDisable()
    {
        // Unsubscribing on disable stops the static event from calling into a disabled or
        // destroyed object.
        CoinData.HintChangeEvent -= HintChangeEvent;
    }

    void HintChangeEvent(int oldNum, int newNum)
    {
        hintNumText.text = newNum.ToString();
    }

    void Update()
    {

    }
}

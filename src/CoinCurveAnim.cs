/*
 * CoinCurveAnim flies its object from its enable-time position to the target along a quadratic
 * Bezier curve every time it is enabled. The coin scales in, waits, follows the curve, then snaps
 * back and deactivates itself, ready for the next enable. The target position is read once at
 * enable, so later target movement is not followed.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class CoinCurveAnim : MonoBehaviour
{
    //p0,p1,p2
    [Tooltip("目标")]
    public Transform p2T;
    private Vector3 p0;
    private Vector3 p1;
    private Vector3 p2;

    /// <summary>
    /// Degrees that the curve bulges away from the straight line. A negative value bends it to the
    /// other side.
    /// </summary>
    public float angle = 30;
    public float time = 1;
    void Awake()
    {        
    }

    void OnEnable()
    {
        p0 = transform.position;
        p2 = p2T.position;

        //求两点间的距离 
        float distance = (p2 - p0).magnitude;

        //根据给定方向角 ，求出二次贝塞尔曲线上的控制点。
        p1 = Quaternion.Euler(0, 0, angle) * (p2 - p0).normalized * (distance * 0.5f / Mathf.Cos(Mathf.Deg2Rad * angle)) + p0;

        StartCoroutine(GetCurrentPos());
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Scales in over 0.2s and waits 0.5s, then tweens parameter i from 0 to 1 over time seconds
    /// and evaluates the Bezier curve each update.
    /// </summary>
    IEnumerator GetCurrentPos()
    {
        transform.localScale = Vector3.zero;
        transform.position = p0;
        transform.DOScale(1, 0.2f);
        yield return new WaitForSeconds(0.5f);

        float i = 0;
        DOTween.To(() => i, (x) => i = x, 1, time).OnUpdate(() =>
        {
            transform.position = (1 - i) * (1 - i) * p0 + 2 * (1 - i) * i * p1 + i * i * p2;
        }).OnComplete(() =>
        {
            // Resetting to p0 before deactivating makes the next OnEnable start from the same
            // spot.
            transform.position = p0;
            gameObject.SetActive(false);
        });
    }
}

/*
 * A window that ShowWindow shows and that its "CloseBtn" child, wired in Awake, hides again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币不足提示窗口
/// </summary>
public class TipWindow : MonoBehaviour
{
    private Button closeBtn;

    private void Awake()
    {
        closeBtn = transform.Find("CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(CloseWindow);
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
    }

    private void CloseWindow()
    {
        gameObject.SetActive(false);
    }
}

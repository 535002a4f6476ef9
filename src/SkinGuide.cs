/*
 * The skin guide, shown once: Show records "SkinGuide", which LevelUIManager checks.
 */
using UnityEngine;

public class SkinGuide : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
        PlayerPrefs.SetInt("SkinGuide", 1);
    }
}

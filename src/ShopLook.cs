/*
 * The look shop. Owned looks are kept in PlayerPrefs under "Look_" + index; the packs unlock theirs
 * through Unlock.
 */
using UnityEngine;

public class ShopLook : MonoBehaviour
{
    public static void Unlock(int index)
    {
        PlayerPrefs.SetInt("Look_" + index, 1);
    }
}

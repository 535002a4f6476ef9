/*
 * Gives the water mesh the level's colour material; colour index 0 loads RenderColor_1.
 */
using UnityEngine;

public class WaterColorInit : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("Water/RenderColor_" + (LevelData.Instance.waterColorIndex + 1));
    }
}

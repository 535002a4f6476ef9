/*
 * Runs a scene-wide fade mask. Awake holds a dark opaque mask, then fades it out and hides it,
 * while JumpScene fades the mask in before loading the named scene. The most recent Awake sets the
 * static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class FadeManager : MonoBehaviour
{
    public static FadeManager Instance;
    
    public Image Mask;

    public void Awake()
    {
        Instance = this;
        Mask.color = new Color(0.1f, 0.1f, 0.1f, 1f);
        Mask.gameObject.SetActive(true);
        Mask.DOFade(1, 0.5f).OnComplete(()=>
        {
            Mask.DOFade(0, 0.3f).OnComplete(() =>
            {
                Mask.gameObject.SetActive(false);
            });
        });
    }

    public void JumpScene(string sceneName, float time = 0.5f)
    {
        Mask.color = new Color(0.1f, 0.1f, 0.1f, 0f);
        Mask.gameObject.SetActive(true);
        // Fades in over half the given time, 0.25 s for the default 0.5, and loads the scene only
        // when that tween completes.
        Mask.DOFade(1, time/2).OnComplete(() =>
        {
            SceneManager.LoadScene(sceneName);
        });
    }
}

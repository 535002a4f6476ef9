/*
 * PlayAnim sets the sprite to grey (146,146,146), stops the Animation and deactivates every object
 * in voice.
 */
using UnityEngine;

public class StereoAnim : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Animation anim;
    public GameObject[] voice;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void PlayAnim()
    {
        spriteRenderer.color = new Color32(146, 146, 146, 255);
        anim.Stop();
        if(voice.Length>0){
             for (int a = 0; a < voice.Length; a++)
            {
                voice[a].SetActive(false);
            }
        }
       
    }
}

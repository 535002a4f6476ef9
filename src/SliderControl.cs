/*
 * Buttons jump a ScrollRect to the top, the bottom or a preset spot, and the preset is re-applied
 * on each enable, while Update dims each arrow image near its end of the scroll.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderControl : MonoBehaviour 
{
     public ScrollRect scroll;
     public Image arrUp;
     public Image locate;
     public Image arrDown;
     public float locateValue;


     private Color showColor = new Color(1,1,1,1);
     private Color hideColor = new Color(1,1,1,0.3f);
    
    void Start () 
    {
        
    }
    
    void OnEnable()
    {
        LocateButtonClick();
    }
    
    public void UpButtonClick()
    {
        scroll.normalizedPosition = new Vector2(0,1);    
    }
    
    public void DownButtonClick()
    {
        scroll.normalizedPosition = new Vector2(0,0);        
    }
    
    public void LocateButtonClick()
    {
        // locateValue counts from the top: 0.25 gives y 0.75, since y 1 is the top.
        scroll.normalizedPosition = new Vector2(0,(1-locateValue));        
    }
    
    void Update()
    {
        // The up arrow is at full alpha unless within 0.1 of the top, and the down arrow does the
        // same at the bottom.
        if(scroll.normalizedPosition.y<0.9f)
        {
            arrUp.color = showColor;
        }
        else
        {
            arrUp.color = hideColor;
        }
        
        if(scroll.normalizedPosition.y>0.1f)
        {
            arrDown.color = showColor;
        }
        else
        {
            arrDown.color = hideColor;
        }
    }
}

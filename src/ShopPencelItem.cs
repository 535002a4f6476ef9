/*
 * Shop entry that shows a sprite in its "Pencel" child Image and forwards clicks, with its index,
 * to ShopPencel.Instance.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopPencelItem : ShopItemBase
{
	private Image pencelImage;
	
	void Awake()
	{
		pencelImage = transform.Find("Pencel").GetComponent<Image>();
		base.Awake();
	}
	
	public void SetImage(Sprite sprite)
	{
		pencelImage.sprite = sprite;
		pencelImage.SetNativeSize();
	}
	
	public void ButtonClick()
	{
		ShopPencel.Instance.ButtonClick(index);
	}
}

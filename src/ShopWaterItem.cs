/*
 * Shop entry that tints its "Color" child Image and forwards clicks, with its index, to
 * ShopWater.Instance.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopWaterItem : ShopItemBase
{
	private Image colorImage;
	
	void Awake()
	{
		colorImage = transform.Find("Color").GetComponent<Image>();
		base.Awake();
	}
	
	public void SetColor(Color color)
	{
		colorImage.color = color;
	}
	
	public void ButtonClick()
	{
		ShopWater.Instance.ButtonClick(index);
	}
}

/*
 * Option-button references filled in by CarServiceUI; each PriceConfig pairs a price badge's root
 * with its label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ServiceButton : MonoBehaviour
{
	[System.Serializable]
	public class PriceConfig
	{
		public RectTransform ui;
		public Text text;
	}

	public IAPButton iapButton;
	public Button button;
	public Image image;

	[Space]
	public PriceConfig money;
	public PriceConfig donate;
	public PriceConfig free;
}

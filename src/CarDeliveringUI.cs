/*
 * Holds references for one delivery countdown slot that CarManagerUI fills and toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarDeliveringUI : MonoBehaviour
{
	public Image image;
	public Text nameText;
	public Text timeText;
	public Button button;
}

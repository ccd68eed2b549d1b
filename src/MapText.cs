/*
 * On each OnGUI call, writes a value from the InteractiveMap on a parent into this Text through
 * format. The zoom factor is the only value offered.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class MapText : MonoBehaviour {

	public enum DisplayingValue {
		ZOOM
	}

	public DisplayingValue valueToDisplay;

	Text text;
	InteractiveMap map;
	[Space]

	public string format = "{0}";

	void Awake() {
		text = GetComponent<Text>();
		map = GetComponentInParent<InteractiveMap>();
	}
	
	void OnGUI () {
		if(map) {
			switch(valueToDisplay) {
				case DisplayingValue.ZOOM:
					text.text = string.Format(format, map.ZoomFactor);
					break;
			}
		}
	}
}

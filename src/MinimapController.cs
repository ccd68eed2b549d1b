/*
 * Each OnGUI call maps the target's world position onto the minimap. It scales the position, adds
 * the offset, then swaps Y and Z so that world depth becomes the UI vertical axis. A dynamic map
 * moves the map under a fixed marker, and a static map moves the marker over a fixed map. Both
 * rotate the marker by the target's negated yaw plus the offset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MinimapController : MonoBehaviour
{

	public enum MapType {
		STATIC_MAP,
		DYNAMIC_MAP,
	}

	public Transform target;
	[Space]
	public MapType mapType;
	[Space]
	public RectTransform minimapRect;
	public RectTransform positionRect;

	[Header("Editor")]
	public bool drawPath;
	public MinimapPathGraphic pathGraphic;

	[Header("Player position")]
	public Vector3 rotationOffset = Vector3.zero;

	[Header("Map")]
	public Vector3 positionOffset = Vector3.zero;
	[Range(0.0001f,10f)]
	public float scaleFactor = 0.261f;

	void Start() {
		Image image = minimapRect.GetComponent<Image>();
		if(image) {
			image.preserveAspect = true;
		}
	}

	void OnGUI() {
		if(target && minimapRect) {
			Vector3 pos = positionOffset + target.position * scaleFactor;

			// The offset is added before the swap, so its Y and Z trade places too. Example: world
			// (10, 2, 40) at scale 0.261 with no offset gives (2.61, 0.522, 10.44), which becomes
			// (2.61, 10.44, 0.522).
			float save = pos.y;
			pos.y = pos.z;
			pos.z = save;

			switch(mapType) {
				case MapType.DYNAMIC_MAP:
					minimapRect.localPosition = pos;
					positionRect.localEulerAngles = new Vector3(0, 0, -(target.rotation.eulerAngles + rotationOffset).y);
					break;
				case MapType.STATIC_MAP:
					positionRect.localPosition = pos;
					positionRect.localEulerAngles = new Vector3(0, 0, -(target.rotation.eulerAngles + rotationOffset).y);
					break;
			}
			if(drawPath && pathGraphic != null) {
				pathGraphic.DrawPoint(pos);
			}
		}
	}
}

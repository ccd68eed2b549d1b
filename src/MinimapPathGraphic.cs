/*
 * UI graphic that holds one pending point set by DrawPoint and adds it as a single vertex on the
 * next mesh rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinimapPathGraphic : Graphic {

	public Color pathColor = Color.red;

	private Vector3 pathPoint = Vector3.zero;

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        base.OnPopulateMesh(vh);
		// A point exactly at zero counts as no point. The point is cleared after use, so it is
		// drawn only once.
		if(!Vector3.zero.Equals(pathPoint)) {
			UIVertex vert = new UIVertex();
            vert.color = pathColor;
			vert.position = pathPoint;
			vh.AddVert(vert);

			pathPoint = Vector3.zero;
		}
    }

	public void DrawPoint(Vector3 point) {
		pathPoint = point;
	}
}

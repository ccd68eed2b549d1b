/*
 * Scrolls a water texture by giving both axes the same offset each LateUpdate. The offset moves
 * from 0 to 15 and back; at speed 3, one sweep takes five seconds.
 */
using UnityEngine;

public class WaterScript : MonoBehaviour {

	public string texture = "_MainTex";
	[Space]public float speed = 3.0f;

	Renderer selfRenderer;
	float moveWater;
	Vector2 offset;

	public int materialIndex;
	Material waterMat {
		get { return selfRenderer.materials [materialIndex]; }
	}
	MeshFilter meshFilter;

	void OnEnable () {
		selfRenderer = GetComponent<Renderer> ();
		meshFilter = GetComponent<MeshFilter> ();
	}

	void LateUpdate () {

		moveWater = Mathf.PingPong (Time.time * speed, 15.0f);
		offset.x = offset.y = moveWater;
		waterMat.SetTextureOffset ( texture, offset );
	}

}

/*
 * Projects world positions onto a UI map image and keeps the map, a player marker and object
 * markers in place each frame. The bottomLeft and topRight points define matching world and map
 * rectangles, and CalculateScreenPosition converts any world point into map coordinates from them.
 * RefreshMap scales the map by the zoom and either scrolls it under a centred marker or moves the
 * marker over a draggable map. Zoom buttons step the zoom in powers of two with a short animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;

public class InteractiveMap : MonoBehaviour
{
    public Transform target;
    [Space]
    public Sprite mapSprite;
    public MapType type;

    /// <summary>
    /// Pairs a world transform with a map RectTransform marking the same spot; the map side uses
    /// localPosition.
    /// </summary>
    [System.Serializable]
    public class GPSPoint
    {
        public Transform pos3dTransform;
        public RectTransform pos2dTransform;

        public Vector3 pos3d { get { return pos3dTransform.position; } }

        public Vector3 pos2d { get { return pos2dTransform.localPosition; } }
    }

    public enum MapType
    {
        STATIC,     //center position changes
        DYNAMIC     //map moves
    }

    [Header("Navigation points")]
    public GPSPoint bottomLeft;
    public GPSPoint topRight;

    [Header("UI")]
    public RectTransform maskRect;
    public RectTransform minimapRect;
    public RectTransform positionRect;
    [Header("Other map objects")]
    public RectTransform container;
    public GameObject objectTemplate;
    public int defaultZoomFactor;
    [Header("Player position")]
    public Vector3 rotationOffset = Vector3.zero;
    [Space]
    public RectTransform[] legendIcons = new RectTransform[0];

    [Header("Zoom")]
    public int maxZoomFactor = 10;
    [Space]
    public float zoomSpeed = 1;
    public float moveSpeed = 1;
    public float maxOffset = 200;

    [Header("Controls")]
    public Vector2 offset;
    [Space]
    public bool calculateOnFixedUpdate = false;
    [Space]
    public float zoomTime = 0.2f;
    //cached
    private Vector3 bottomRight3d, bottomRight2d;
    /// <summary>
    /// World and map width and height of the reference rectangle, cached in OnEnable and used in
    /// CalculateScreenPosition.
    /// </summary>
    private float xDistance3d, xDistance2d, yDistance3d, yDistance2d;
    private Vector3 targetScreenPosition;
    /// <summary>
    /// Zoom exponent: the target zoom is 2 to this power, kept between 0 and maxZoomFactor.
    /// </summary>
    private int zoomPow = 0;
    private bool moveToPlayerPosition = false;
    private Canvas canvas;
    
    private float zoomFactor = 1;
    private float legendZoomFactor = 1;
    private Vector3 mapScale = Vector3.zero;
    private Vector3 legendScale = Vector3.zero;

    private float targetZoom = 1;

    private Dictionary<MapProjectable, RectTransform> mapObjects = new Dictionary<MapProjectable, RectTransform>();

    public float ZoomFactor
    {
        get { return zoomFactor; }
        // Setting the zoom also fills mapScale and its reciprocal legendScale, e.g. zoom 4 gives
        // map scale 4 and legend scale 0.25.
        set { zoomFactor = value; legendZoomFactor = 1 / zoomFactor;
            mapScale.x = zoomFactor; mapScale.y = zoomFactor; mapScale.z = zoomFactor;
            legendScale.x = legendZoomFactor; legendScale.y = legendZoomFactor; legendScale.z = legendZoomFactor; }
    }
    
    private void OnEnable()
    {
        // The corners must exist before the spans below, which read bottomRight3d and
        // bottomRight2d.
        CreatePoints();
        xDistance3d = Mathf.Abs(bottomRight3d.x - bottomLeft.pos3d.x);
        yDistance3d = Mathf.Abs(topRight.pos3d.z - bottomRight3d.z);
        xDistance2d = Mathf.Abs(bottomRight2d.x - bottomLeft.pos2d.x);
        yDistance2d = Mathf.Abs(topRight.pos2d.y - bottomRight2d.y);
        zoomPow = defaultZoomFactor;
        ZoomFactor = Mathf.Pow(2, zoomPow);
        targetZoom = ZoomFactor;
        offset = Vector2.zero;
        moveToPlayerPosition = true;
        canvas = GetComponentInParent<Canvas>();
        RefreshTarget();
    }

    private void CreatePoints()
    {
        bottomRight3d = new Vector3(topRight.pos3d.x, 0, bottomLeft.pos3d.z);
        bottomRight2d = new Vector3(topRight.pos2d.x, bottomLeft.pos2d.y, bottomLeft.pos2d.z);
    }

    public GameObject ProjectTransform(MapProjectable projectable)
    {
        if(!mapObjects.ContainsKey(projectable))
        {
            RectTransform objectTransform = Instantiate(objectTemplate, container).GetComponent<RectTransform>();
            mapObjects.Add(projectable, objectTransform);
            return objectTransform.gameObject;
        }
        return mapObjects[projectable].gameObject;
    }

	public bool StopTransformProjection (MapProjectable projectable) {
		if (mapObjects.ContainsKey (projectable))
			Destroy (mapObjects [projectable].gameObject);
		
		return mapObjects.Remove (projectable);
	}

	private void OnDisable()
    {
        StopAllCoroutines();
    }

    void Gesture_onZoom(float zoomDelta)
    {
        ZoomFactor += zoomDelta * zoomSpeed;
    }

    public void OnDrag(BaseEventData data)
    {
        PointerEventData pointerData = data as PointerEventData;
        Gesture_onMove(pointerData.delta);
    }

    void Gesture_onMove(Vector2 swipeVector)
    {
        // The drag is divided by the zoom and later multiplied by it, so the map follows the
        // pointer: at zoom 4 a 20 pixel drag adds 5 to offset and moves the map 20; the offset
        // length stays within maxOffset.
        offset =  Vector2.ClampMagnitude(offset + swipeVector * moveSpeed * (1 / ZoomFactor), maxOffset);
    }

    void FixedUpdate()
    {
        if (calculateOnFixedUpdate)
            RefreshMap();
    }

    void Update()
    {
        if (!calculateOnFixedUpdate)
            RefreshMap();
    }

    private void RefreshMap()
    {
        RefreshTarget();
        if (minimapRect && target) {
            Vector2 position = CalculateScreenPosition(target.position);
            if (moveToPlayerPosition)
            {
                offset = -position;
                moveToPlayerPosition = false;
            }
            minimapRect.localScale = mapScale;
            switch (type)
            {
                // Dynamic: the map shifts so the target sits at the centre, where the marker stays
                // and only turns with the target's yaw.
                case MapType.DYNAMIC:
                    minimapRect.localPosition = -position * zoomFactor;
                    positionRect.localPosition = Vector3.zero;
                    positionRect.localEulerAngles = new Vector3(0, 0, -(target.rotation.eulerAngles + rotationOffset).y);
                    break;
                // Static: the map shifts by the drag offset and the marker sits at the target
                // position plus that offset, both scaled.
                case MapType.STATIC:
                    minimapRect.localPosition = (offset) * zoomFactor;
                    positionRect.localPosition = (offset + position) * zoomFactor;
                    positionRect.localEulerAngles = new Vector3(0, 0, -(target.rotation.eulerAngles + rotationOffset).y);
                    break;
            }

            foreach (RectTransform legendIcon in legendIcons)
            {
                legendIcon.localScale = legendScale;
            }
            foreach (var key in mapObjects.Keys)
            {
                var projectedTransform = mapObjects[key];
                Vector3 projectedScreenPosition = CalculateScreenPosition(key.selfTransform.position);
                if (!key.holdInMap)
                    projectedTransform.localPosition = projectedScreenPosition;
                else
                {
                    // Held markers stay within a circle around the visible centre,
                    // -minimapRect.localPosition, of radius half the mask width minus half the
                    // marker width; a 200 wide mask and 20 wide marker give 90.
                    Vector3 inMapMaskPosition = Vector3.ClampMagnitude(projectedScreenPosition - (-minimapRect.localPosition), maskRect.sizeDelta.x/2 - projectedTransform.sizeDelta.x/2);
                    projectedTransform.localPosition = -minimapRect.localPosition + inMapMaskPosition;
                }
                projectedTransform.localScale = legendScale * key.scale;
            }
        }
    }

    public void ZoomIn()
    {
        // Each step doubles or halves the target, e.g. zoomPow 2 to 3 takes 4 to 8; at the limits
        // the target stays the same.
        zoomPow = Mathf.Clamp(zoomPow + 1, 0, maxZoomFactor);
        targetZoom = Mathf.Pow(2, zoomPow);
        // A new zoom replaces any running animation, which restarts from the current mid-way
        // ZoomFactor.
        StopAllCoroutines();
        StartCoroutine(UpdateZoom());
    }

    public void ZoomOut()
    {
        zoomPow = Mathf.Clamp(zoomPow - 1, 0, maxZoomFactor);
        targetZoom = Mathf.Pow(2, zoomPow);
        StopAllCoroutines();
        StartCoroutine(UpdateZoom());
    }

    public Vector2 CalculateScreenPosition(Vector3 position3d)
    {
        //y doesn't matter in mapping system
        position3d.y = 0;

        //Form a triangle and find angles and sides
        float distance3d = (bottomRight3d - position3d).magnitude;
        // A3d is the angle between straight back (-z) and the vector to the bottom-right corner;
        // since that corner shares the bottom edge's z, its sine and cosine split the distance
        // into x and z offsets.
        float A3d = Vector3.Angle(Vector3.back, bottomRight3d - position3d);

        float xComponent3d = distance3d * Mathf.Sin(A3d * Mathf.Deg2Rad);
        float yComponent3d = distance3d * Mathf.Sin((90 - A3d) * Mathf.Deg2Rad);

        float xPercentage = xComponent3d / xDistance3d;
        float yPercentage = yComponent3d / yDistance3d;
        
        // Example: world corners (0,0) and (100,200) in x,z map to (-50,-100) and (50,100); world
        // point (25,50) is 75 left of the right edge and 50 up, giving 0.75 and 0.25, so (50-75,
        // -100+50) = (-25,-50).
        Vector2 targetPos2d = new Vector2(bottomRight2d.x - xDistance2d * xPercentage, bottomRight2d.y + yDistance2d * yPercentage);
        return targetPos2d;
    }

    IEnumerator UpdateZoom()
    {
        // Waits a frame, then eases from the current zoom to targetZoom over zoomTime in
        // fixed-timestep steps.
        yield return null;
        float timer = zoomTime;
        float startZoomValue = ZoomFactor;
        while (timer >= 0)
        {
            // timer/zoomTime falls from 1 to 0, so the value moves from startZoomValue to
            // targetZoom.
            ZoomFactor = Mathf.Lerp(targetZoom, startZoomValue, Mathf.Clamp01(timer / zoomTime));
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            timer -= Time.fixedDeltaTime;
        }
        yield break;
    }

    private void RefreshTarget()
    {
    }
}

/*
 * Shows this object as an icon on a main map and on any additional maps while the component is
 * enabled, and removes the icon when it is disabled. For each map, Project asks the map to create
 * an icon object, scales it, makes sure it has an Image, tints it and sets the sprite. IsProjeted
 * records whether projection was last started or stopped.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Transform))]
public class MapProjectable : MonoBehaviour {

    public Transform selfTransform { get; internal set; }

    [Header("Maps")]
    public InteractiveMap mainMap;
    public Sprite icon;

    [Header("Config")]
    public bool holdInMap;
    public InteractiveMap[] additionalMaps = new InteractiveMap[0];

    public bool IsProjeted { get; private set; }

    [Header("Icon")]
    public Gradient color = new Gradient();
    public float scale = 1f;

    void Awake() {
        // Without an assigned map, the first InteractiveMap in the scene is used. If there is
        // none, mainMap stays null and is skipped.
        if (!mainMap)
            mainMap = FindObjectOfType<InteractiveMap>();

        selfTransform = transform;
    }

    /// <summary>
    /// Runs after Awake on the first enable, so mainMap is already resolved.
    /// </summary>
    protected virtual void OnEnable() {
        Project();
    }

    protected virtual void OnDisable() {
        StopProjection();
    }

    void Project(InteractiveMap map) {
        if(map) {
            GameObject icon = map.ProjectTransform(this);
            Image image = icon.GetComponent<Image>();
            icon.transform.localScale = new Vector3(scale, scale, scale);
            if(!image) {
                image = icon.gameObject.AddComponent<Image>();
            }
            // The gradient is only sampled at 1, so the icon always gets the gradient's end
            // colour.
            image.color = color.Evaluate(1f);
            image.sprite = this.icon;
        }
    }

    void StopProjection(InteractiveMap map) {
        if(map) {
            map.StopTransformProjection(this);
        }
    }

    protected void Project() {
        Project(mainMap);
        foreach(InteractiveMap map in additionalMaps) {
            Project(map);
        }
        IsProjeted = true;
    }

    protected void StopProjection() {
        StopProjection(mainMap);
        foreach(InteractiveMap map in additionalMaps) {
            StopProjection(map);
        }
        IsProjeted = false;
    }
}

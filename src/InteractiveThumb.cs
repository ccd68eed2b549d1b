using UnityEngine;
using System.Collections;

/* 
 * InteractiveObject - Player Controller interaction object
 * InteractiveCanvas - Thumbs ui container
 * InteractiveThumb - Thumb ui presenter
 * 
 * Workflow:
 * 1. User looks at interactive object and press the try interact key - the raycast should be have coliide with object collider and have true interact state
 * 2. Character invokes Interact method of current interactive object
 * 3. Each interactive object has its thumbs, so we should invoke that method in their attached thumbs
 * 4. Each interactive object has information about it availability, so if some interactive is unavailable thumb will not insantiated
 */
public abstract class InteractiveThumb : MonoBehaviour
{
    public GameObject prefab;
    public bool ignoreCanvasAlpha;

    [Space]
    public InteractiveObject attachedObject;
    protected InteractiveCanvas canvas;
    protected GameObject thumbObject;

    float colliderRadius;
    public bool IsVisible
    {
        get;
        private set;
    }

    public Transform selfTransform
    {
        get;
        private set;
    }

    protected abstract void OnThumbCreated(GameObject thumb);
    protected abstract void OnThumbDestroyed();

    protected virtual void Awake()
    {
        IsVisible = true;

        selfTransform = transform;
        if (attachedObject)
        {
            attachedObject.AttachThumb(this);
        }

        var sphere = GetComponent<SphereCollider>();
        colliderRadius = sphere ? sphere.radius : 0.1f;

        if (sphere)
        {
            Destroy(sphere);
        }
    }

    protected virtual void OnEnable()
    {

    }

    protected virtual void Start()
    {
        StartCoroutine(UpdateCollider());
    }

    protected virtual void OnDisable()
    {

    }

    public virtual void OnInteract()
    {
        if (attachedObject)
        {
            attachedObject.Interact();
        }
    }

    public void Show()
    {
        canvas = FindObjectOfType<InteractiveCanvas>();
        if (canvas && !canvas.IsThumbShown(this))
        {
            thumbObject = canvas.ShowInteractive(this, prefab);
            OnThumbCreated(thumbObject);
            if (!ignoreCanvasAlpha)
            {
                SetAlpha(canvas.interactiveUIAlpha);
            }

            SetVisible(IsVisible);
        }
    }

    public void Hide()
    {
        if (canvas && canvas.DestroyInteractive(this))
        {
            OnThumbDestroyed();
        }
    }

    public void SetVisible(bool visible)
    {
        IsVisible = visible;
        OnVisibleStateChanged(visible);
    }

    protected virtual void OnVisibleStateChanged(bool visible)
    {
        if (thumbObject)
        {
            thumbObject.gameObject.SetActive(visible);
        }
    }

    IEnumerator UpdateCollider()
    {
        yield return new WaitForFixedUpdate();

        if (GetComponent<SphereCollider>() == null)
        {
            var sphere = gameObject.AddComponent<SphereCollider>();

            sphere.isTrigger = true;
            sphere.radius = colliderRadius;
        }
    }

    public virtual void SetAlpha(float alpha)
    {

    }
}

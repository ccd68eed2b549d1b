using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/**
 * FloatingMessage is a script that you attach to a UI element in order to make
 * it visible for a certain amount of time. Slowly overtime, the message will
 * move in a certain direction until it disapears. At the end, it destroys itself.
 */
public class FloatingMessage : MonoBehaviour {

	public enum Direction { UP, DOWN };

	public Direction direction = Direction.DOWN;
    
	[Space]
	public float maxOffset = 100f;
    public float maxLifeTime = 2f;

    private RectTransform myRectTransform;
    private Text myText;
    private CanvasGroup cGroup;
    private float alpha = 1f;
    private float offset;
    private float lifeTime;
    private Vector3 originalLocalPos;
	
	/*
	 * Gets the necessary references and resets the local configuration based on the
	 * max vars. Starts a timer to kill itself once the max life time has passed.
	 */
    IEnumerator Start() {
        cGroup = GetComponent<CanvasGroup>();
        if (!cGroup) { cGroup = gameObject.AddComponent<CanvasGroup>(); }
        myRectTransform = GetComponent<RectTransform>();
        myText = GetComponent<Text>();

        myRectTransform.localPosition = Vector3.zero;

        lifeTime = 0f;
        offset = 0f;
        alpha = 1f;
        
        originalLocalPos = myRectTransform.localPosition;

        yield return new WaitForSeconds(maxLifeTime);
        Destroy(gameObject);
    }
    
	/*
	 * Moves the text in a certain direction overtime
	 */
    void Update() {
        lifeTime += Time.deltaTime;
        float sq = lifeTime / maxLifeTime;
        offset = Mathf.Lerp(0, maxOffset, sq*sq);
        alpha = Mathf.Lerp(1, 0, sq*sq);

        switch (direction) {
            case Direction.DOWN:
                myRectTransform.localPosition = new Vector3(originalLocalPos.x, originalLocalPos.y - offset, originalLocalPos.z);
                break;
            case Direction.UP:
                myRectTransform.localPosition = new Vector3(originalLocalPos.x, originalLocalPos.y + offset, originalLocalPos.z);
                break;
        }

        cGroup.alpha = alpha;
    }

}

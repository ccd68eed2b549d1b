/*
 * Holds the widgets of one leaderboard row; Awake replaces group with this object's own
 * CanvasGroup, which RequireComponent ensures exists.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class PlayerUI : MonoBehaviour
{
    public Image avatar;
    public Text name;
    public CanvasGroup group;
    public Text number;
    public Text distance;
    public RectTransform disconnected;

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
    }
}

/*
 * Holds the avatar image, name text and message text for one chat slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMessageHolder : MonoBehaviour
{

    public Image avatar;
    public Text name;
    public Text message;
}

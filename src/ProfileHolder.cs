/*
 * Nickname and avatar billboard shown above a network car.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileHolder : MonoBehaviour
{
    public BillboardObject billboardCanvas;
    public Image avatarImage;
    public Text nicknameText;
}

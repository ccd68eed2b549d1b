/*
 * Dialog that edits the stored nickname: each time it is enabled it shows the current
 * GameState.Nickname, and confirming saves the text, then starts the mission through the parent
 * MissionUI.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GUIGroup))]
public class EnterNicknameDialog : MonoBehaviour
{
    MissionUI ui;
    private InputField nicknameField;
    private GUIGroup selfUI;

    private void Awake()
    {
        ui = GetComponentInParent<MissionUI>();
        nicknameField = GetComponentInChildren<InputField>(true);
        selfUI = GetComponent<GUIGroup>();
    }

    private void OnEnable()
    {
        nicknameField.text = GameState.Nickname;
    }

    /// <summary>
    /// The nickname is saved before OnStartMission runs, so the mission starts with the new name
    /// already in GameState.
    /// </summary>
    public void EnterNickname()
    {
        GameState.Nickname = nicknameField.text;
        ui.OnStartMission();
        selfUI.Hide();
    }

    public void Cancel()
    {
        selfUI.Hide();
    }

    public void Show()
    {
        GetComponent<GUIGroup>().Show();
    }
}

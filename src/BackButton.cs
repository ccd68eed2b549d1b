/*
 * Turns a back press into one click: enabled instances join a shared static list, and the
 * earliest-enabled one clicks the Button of the most recently enabled one, unless IsActive is
 * false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BackButton : MobileBehaviour
{
    public static bool IsActive = true;

    private static List<BackButton> backButtons = new List<BackButton>();

    private void OnEnable()
    {
        if (!backButtons.Contains(this))
        {
            backButtons.Add(this);
        }
    }

    private void OnDisable()
    {
        if (backButtons.Contains(this))
        {
            backButtons.Remove(this);
        }
    }

    protected override void OnBackPressed()
    {
        // Only list index 0 acts, so one back press yields one click however many instances are
        // enabled.
        if (IsActive && backButtons.Count > 0 && backButtons[0] == this)
        {
            backButtons[backButtons.Count - 1].GetComponent<Button>().onClick.Invoke();
        }
    }
}

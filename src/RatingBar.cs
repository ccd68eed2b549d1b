/*
 * Turns the child toggles into a star bar. Tapping toggle i lights toggles 0 to i and raises
 * onRatingChanged with i + 1; enabling clears the bar to 0.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RatingBar : MonoBehaviour
{
    [System.Serializable]
    public class IntegerEvent : UnityEvent<int>
    {
    }

    public IntegerEvent onRatingChanged;

    private Toggle[] toggles = new Toggle[0];
    private bool changinRating = false;

    private void OnEnable()
    {
        toggles = GetComponentsInChildren<Toggle>(false);

        for (int i = 0; i < toggles.Length; i++)
        {
            // Copies the index so each listener keeps its own value rather than the shared loop
            // variable.
            int finalIndex = i;

            toggles[i].onValueChanged.RemoveAllListeners();
            toggles[i].onValueChanged.AddListener(
                delegate(bool isOn)
                {
                    // ChangeRating sets isOn on every toggle, which fires these listeners again.
                    // The flag drops those nested calls until ChangeRating clears it at its end.
                    if (changinRating == false)
                        changinRating = true;
                    else
                        return;

                    ChangeRating(finalIndex);
                }
            );
        }

        ChangeRating(-1);
    }

    private void ChangeRating(int rating)
    {
        changinRating = true;
        onRatingChanged.Invoke(rating + 1);

        for (int i = 0; i < toggles.Length; i++)
        {
            // For example, rating 2 turns on the first three toggles, and -1 turns all of them
            // off.
            toggles[i].isOn = i <= rating;
        }

        changinRating = false;
    }

    private void CleanRating()
    {
        ChangeRating(-1);
    }
}

/*
 * Passes a new plate string on to every listener of onNumberUpdate.
 */
using UnityEngine;
using UnityEngine.Events;

public class CarNumber : MonoBehaviour {

    public StringEvent onNumberUpdate;

    public void UpdateNumber(string number) {
        onNumberUpdate.Invoke(number);
    }

    [System.Serializable]
    public class StringEvent : UnityEvent<string> {

    }
}

/*
 * One step of a TutorialBehaviour. Activate starts it and Complete (e.g. wired to a button) ends
 * it; each raises its event for the tutorial and its UnityEvent for the scene.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialStage : MonoBehaviour
{
    public delegate void StageDelegate();
    public event StageDelegate onActivate;
    public event StageDelegate onComplete;

    public StageEvents events;

    public void Activate()
    {
        events.activate.Invoke();
        if (onActivate != null)
        {
            onActivate();
        }
    }

    public void Complete()
    {
        events.complete.Invoke();
        if (onComplete != null)
        {
            onComplete();
        }
    }
}

[System.Serializable]
public class StageEvents
{
    public UnityEvent init;
    public UnityEvent activate;
    public UnityEvent complete;
}

/*
 * Collects the CarPart children of a car, including inactive ones, and answers lookups by part
 * type. It relays every part's open-state change through one onCarPartStateChanged event,
 * subscribing in OnEnable and unsubscribing in OnDisable.
 */
using UnityEngine;

public class CarBehaviour : MonoBehaviour
{
    public event CarPart.StateDelegate onCarPartStateChanged;
    internal CarPart[] parts = new CarPart[0];

    /// <summary>
    /// Returns the first part of that type, or null when there is none.
    /// </summary>
    public CarPart Get(CarPartType type)
    {
        foreach (var part in parts)
        {
            if (part.type == type)
            {
                return part;
            }
        }

        return null;
    }

    public bool IsCarPartOpened(CarPartType type)
    {
        CarPart part = Get(type);

        // A missing part counts as closed.
        return part != null && part.IsOpened;
    }

    private void Awake()
    {
        parts = GetComponentsInChildren<CarPart>(true);
    }

    private void OnEnable()
    {
        foreach (var part in parts)
        {
            part.onOpenStateChanged += OnOpenStateChanged;
        }
    }

    private void OnDisable()
    {
        foreach (var part in parts)
        {
            part.onOpenStateChanged -= OnOpenStateChanged;
        }
    }

    void OnOpenStateChanged(CarPart part, bool isOpened)
    {
        if (onCarPartStateChanged != null)
        {
            onCarPartStateChanged(part, isOpened);
        }
    }
}

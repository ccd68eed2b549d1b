/*
 * Contract for creating objects by prefab id at a pose, and destroying them.
 */
using UnityEngine;

/// <summary>
/// Defines an interface for object creation and destruction.
/// </summary>
public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);


    void Destroy(GameObject gameObject);
}

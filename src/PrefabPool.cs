/*
 * Reuses instances of one prefab: GetObject returns the first tracked instance that is inactive,
 * or else instantiates and tracks a new one. Callers free an instance by deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabPool {

	private List<GameObject> instantiatedObjects = new List<GameObject>();

	public GameObject prefab { get; private set; }

	public PrefabPool (GameObject prefab) {
		this.prefab = prefab;
	}

	public GameObject GetObject () {

		foreach (GameObject g in instantiatedObjects) {
			if (!g.activeSelf) {
				return g;
			}
		}

		GameObject instantiated = Object.Instantiate (prefab);
		instantiatedObjects.Add (instantiated);

		return instantiated;
	}

	/// <summary>
	/// Only forgets the tracked instances; it does not destroy them.
	/// </summary>
	public void Clear () {
		instantiatedObjects.Clear ();
	}

	public static PrefabPool[] CreatePoolArray (GameObject[] array) {

		PrefabPool[] pool = new PrefabPool[array.Length];

		for (int i = 0; i < array.Length; i++) {
			pool [i] = new PrefabPool (array [i]);
		}

		return pool;
	}

}

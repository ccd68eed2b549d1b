/*
 * Car catalogue asset, loaded lazily from Resources and cached, with lookups by car id or by store
 * product id. Each CarState describes one car's models, unlock rule, price and tuning options. It
 * spawns garage, AI, local or Photon copies of the car, and local copies get a CarStateHolder that
 * points back at the entry. Unlock state is kept per car in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CarSettings : ScriptableObject {

	const string FILE_NAME = "Cars";
	const string FOLDER_PATH = "Assets/Resources";
	const string SETTINGS_FILE = "Cars";
	const string SETTINGS_PATH = "Assets/Resources/Cars.asset";

	// Data

	// Default car can only be first in list
	public List<CarState> cars = new List<CarState>();
	
	// Public

	static CarSettings instance;

	public static CarSettings Instance {
        get {
            if (instance == null) {
                // Null if no Cars asset is found or it has another type; Instance then stays null
                // and the load is retried on the next access.
                instance = Resources.Load(SETTINGS_FILE) as CarSettings;
            }
            return instance;
        }
    }

    /// <summary>
    /// Linear scan where the first match wins; returns null for a null or empty id or when nothing
    /// matches.
    /// </summary>
    public CarState FindCarById(string id)
    {
    	if(string.IsNullOrEmpty(id))
    		return null;

    	foreach(var car in cars) {
    		if (id.Equals(car.id))
    			return car;
    	}

    	return null;
    }

    public CarState FindCarByProductId(string productId)
    {
    	if(string.IsNullOrEmpty(productId))
    		return null;

    	foreach(var car in cars) {
    		// Only DONATE cars are matched, so a product id left on a car with another lock type
    		// is ignored.
    		if (car.lockType == LockType.DONATE && productId.Equals(car.productId))
    			return car;
    	}

    	return null;
    }
}


[System.Serializable]
public class CarState 
{
    public string name;

    public bool localized;

    public Sprite icon;

    public string localizedId;

    public string id;

    [Space]
    public GameObject gameModel;
    public string prefabName;
    [Space]
    public GameObject garageModel;
    public GameObject aiModel;

    [Space]
    public LockType lockType;

    [Header("Default")]
    public int cost;

    [Header("Donate")]
    public string productId;

    [Space]
    public float deliverMinutes = 30;

    public TuningConfig tuning = new TuningConfig();

    // Public

    public GameObject InstantiateMultiplayerModel(Vector3 localPosition, Quaternion localRotation, int group = 0) 
    {
        GameObject model = PhotonNetwork.Instantiate(prefabName, localPosition, localRotation, group);
        // AddComponent runs on this client's copy only, so copies that Photon creates on other
        // clients get no holder from this call.
        var holder = model.AddComponent<CarStateHolder>();
        holder.state = this;
        return model;
    }

    public GameObject InstantiateGameModel(Vector3 position, Quaternion rotation, Transform parent = null, bool photon = false)
    {
    	// Instantiate multiplayer or game instance model
    	if (photon) {
	    	// Unlike the local path, the network copy keeps its PhotonView enabled and gets no
	    	// CarStateHolder here; assigning parent keeps its world pose.
	    	GameObject model = PhotonNetwork.Instantiate(prefabName, position, rotation, 0);
	    	model.transform.parent = parent;
	    	return model;
	    } 
        return InstantiateModel(gameModel, position, rotation, parent);
    }

    public GameObject InstantiateAIModel(Vector3 position, Quaternion rotation, Transform parent = null)
    {
    	// Instantiate bot car model
    	return InstantiateModel(aiModel, position, rotation, parent);
    }

    public GameObject InstantiateGarageModel(Vector3 position, Quaternion rotation, Transform parent = null)
    {
    	// Instantiate garage model
    	return InstantiateModel(garageModel, position, rotation, parent);
    }

    // Private

    GameObject InstantiateModel(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
    {
    	GameObject model = Object.Instantiate(original, position, rotation);
    	model.transform.SetParent(parent, true);

    	// Local copies switch off any PhotonView so a network-ready prefab behaves as a plain
    	// local object.
    	if (model.GetComponent<PhotonView>()) {
    		model.GetComponent<PhotonView>().enabled = false;
    	}

        CarStateHolder holder = model.GetComponent<CarStateHolder>();
        if (!holder) {
            holder = model.AddComponent<CarStateHolder>();
        }
        holder.state = this;

    	return model;
    }

    /// <summary>Is this car available for player to play.</summary>
    public bool Available 
    {
        get {
            bool master = Build.IsMasterVersion;

            switch(lockType) {
                case LockType.MONEY:
                case LockType.DONATE:
                case LockType.AD:
                    // Master builds unlock all three lock types; otherwise only a stored 1
                    // unlocks, and a missing key reads as -1. Every other lock type is always
                    // available.
                    return PlayerPrefs.GetInt(UniquePrefsTag, -1) == 1 || master;
            }
            return true;
        }
        set {
            PlayerPrefs.SetInt(UniquePrefsTag, value ? 1 : -1);
        }
    }

    string UniquePrefsTag { 
        get {
            // The key is the decimal text of the hash of "car_available_" plus the id, so the same
            // id always maps to the same key.
            return string.Format("car_available_{0}", id).GetHashCode().ToString();
        }
    }

    public CarState Clone()
    {
        // Deep copy by JSON round trip, so nested serializable objects such as tuning become new
        // instances instead of being shared.
        return JsonUtility.FromJson<CarState>(JsonUtility.ToJson(this));
    }
}

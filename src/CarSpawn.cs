/*
 * On each enable, works out a spawn position and rotation: a random point from child SpawnPoints
 * when useRandomSpawn is set, otherwise a pose stored in SceneTransaction, otherwise this object's
 * own transform.
 */
using UnityEngine;

public class CarSpawn : MonoBehaviour 
{
	const string LAST_POSITION_TAG = "last_position";
	const string LAST_ROTATION_TAG = "last_rotation";

	public bool useRandomSpawn;

	SpawnPoints spawnPoints;

	void OnEnable()
	{
		// Passing true includes inactive children, so spawn points may sit under a disabled
		// object.
		spawnPoints = GetComponentInChildren<SpawnPoints>(true);

		SpawnCar();
	}

	// Private

	void SpawnCar()
	{
		Vector3 position;
		Quaternion rotation;

		if(useRandomSpawn) {
			Transform randomPoint = GetRandomPosition();
			position = randomPoint.position;
			rotation = randomPoint.rotation;
		} else if(HasLastPosition()) {
			position = ReadLastPosition();
			rotation = ReadLastRotation();
		} else {
			position = transform.position;
			rotation = transform.rotation;
		}

		transform.SetPositionAndRotation(position, rotation);
	}

	Transform GetRandomPosition()
	{
		// An empty point list falls back to this object's own transform.
		return spawnPoints.points.Count > 0 ? 
			spawnPoints.points[Random.Range(0, spawnPoints.points.Count)] :
				transform;
	}

	bool HasLastPosition()
	{
		// Only the position key is checked; a missing rotation is read back as identity.
		return SceneTransaction.Instance.HasKey(LAST_POSITION_TAG);
	}

	Vector3 ReadLastPosition()
	{
		return SceneTransaction.Instance.Pop(LAST_POSITION_TAG, Vector3.zero);
	}

	Quaternion ReadLastRotation()
	{
		return SceneTransaction.Instance.Pop(LAST_ROTATION_TAG, Quaternion.identity);
	}
}

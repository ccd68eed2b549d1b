/*
 * A NetworkObject that copies position and rotation from the owner to receivers without smoothing,
 * sending the rotation as Euler angles.
 */
using UnityEngine;

public class NetworkTransform : NetworkObject
{
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation.eulerAngles);
		}
		else
		{
			transform.position = (Vector3)stream.ReceiveNext();
			transform.rotation = Quaternion.Euler((Vector3)stream.ReceiveNext());
		}
	}
}

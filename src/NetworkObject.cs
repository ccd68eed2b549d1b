/*
 * Activates or deactivates its GameObject from the connection state and from whether the parent
 * PhotonView belongs to this client. This happens once in Awake, and again for NetworkLocal and
 * NetworkOpponent when OnPhotonInstantiate supplies the sender.
 */
using UnityEngine;

public class NetworkObject : MonoBehaviour
{
	public enum ObjectType {
		LocalOnly,
		NetworkOnly,
		NetworkLocal,
		NetworkOpponent,
		NetworkSwap,
		OnlySelf
	}

	public ObjectType type;

	void Awake() {
		PhotonView pv = GetComponentInParent<PhotonView>();

		switch(this.type) {
			case ObjectType.OnlySelf:
				// OnlySelf is active offline or when the view is ours. NetworkSwap is active
				// offline or when the view belongs to someone else.
				gameObject.SetActive(PhotonNetwork.connected && pv != null && pv.isMine || !PhotonNetwork.connected);
			break;
			case ObjectType.LocalOnly:
				gameObject.SetActive(!PhotonNetwork.connected);
			break;
			case ObjectType.NetworkOnly:
				gameObject.SetActive(PhotonNetwork.connected);
			break;
			case ObjectType.NetworkLocal:
				gameObject.SetActive(PhotonNetwork.connected && pv != null && pv.isMine);
			break;
			case ObjectType.NetworkOpponent:
				gameObject.SetActive(PhotonNetwork.connected && pv != null && !pv.isMine);
			break;
			case ObjectType.NetworkSwap:
				gameObject.SetActive(PhotonNetwork.connected && pv != null && !pv.isMine || !PhotonNetwork.connected);
			break;
		}

	}

	/// <summary>
	/// Only NetworkLocal and NetworkOpponent react here. Every other type keeps the state set in
	/// Awake.
	/// </summary>
	public void OnPhotonInstantiate(PhotonMessageInfo info) {
		switch(this.type) {
			case ObjectType.NetworkLocal:
				gameObject.SetActive(info.sender.isLocal);
			break;
			case ObjectType.NetworkOpponent:
				gameObject.SetActive(!info.sender.isLocal);
			break;
		}
	}
}

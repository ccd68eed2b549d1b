/*
 * The owner sends its RCC_Light intensity each serialization. Remote copies store the value and
 * reapply it with Lighting on every Update while connected.
 */
using UnityEngine;


[RequireComponent(typeof(RCC_Light))]
public class NetworkLight : Photon.PunBehaviour
{
	private RCC_Light light;

	private float intensity;

	private PhotonView pv;

	void Awake() {
		light = GetComponent<RCC_Light>();
		pv = GetComponentInParent<PhotonView>();
		// Makes the parent PhotonView call OnPhotonSerializeView.
		pv.ObservedComponents.Add(this);
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if(stream.isWriting) {
			stream.SendNext(light.LightIntencity);
		} else {
			intensity = (float)stream.ReceiveNext();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(PhotonNetwork.connected && !pv.isMine) {
			light.Lighting(intensity);
		}
	}
}

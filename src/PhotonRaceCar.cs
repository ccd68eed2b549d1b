/*
 * Shares race progress over Photon. The owning client measures its own distance through RaceCar
 * and publishes it to the owner's player holder every 0.2 s. Other clients read that published
 * value and don't measure it themselves.
 */
using Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhotonRaceCar : RaceCar
{
    private const float DISTANCE_UPDATE_TIME = 0.2f;

    private PhotonView photonView;
    private PhotonPlayerHolder player;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (PhotonNetwork.connected)
        {
            photonView = GetComponent<PhotonView>();
            player = PhotonPlayerHolder.With(photonView.owner);

            if (photonView.isMine)
            {
                StartCoroutine(UpdatePassedDistance());
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Stops the publishing loop; OnEnable starts it again for the owner.
        StopAllCoroutines();
    }

    protected override void Update()
    {
        // Only the owner tracks distance; remote cars in MultiplayerRace get no AI controller.
        if (PhotonNetwork.connected && photonView.isMine)
        {
            base.Update();
        }
    }

    public override float GetTotalPassedDistance()
    {
        // Measures locally when there is no player holder, or when this client owns the car while
        // connected.
        if (player == null || PhotonNetwork.connected && photonView.isMine)
        {
            return base.GetTotalPassedDistance();
        }
        return player.PassedDistance;
    }

    private IEnumerator UpdatePassedDistance()
    {
        while (PhotonNetwork.connected && photonView.isMine)
        {
            player.PassedDistance = GetTotalPassedDistance();
            player.Save();

            yield return new WaitForSeconds(DISTANCE_UPDATE_TIME);
        }
    }
}

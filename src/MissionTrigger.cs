/*
 * Collider trigger that reports to the Mission above it in the hierarchy. For colliders whose
 * layer is in mask, non-finish triggers report enter and exit. Finish triggers instead end the
 * mission with missionSuccess once a car controller inside is below speedTreshold.
 */
using UnityEngine;

public class MissionTrigger : ColliderTrigger {

	public enum Type {
		START, FINISH, ACTIVATOR, TARGET,
	}

	protected Mission mission;

	public Type type;

	[Space]
	public LayerMask mask = 0;


	[Header("Finish")]
	public bool missionSuccess = true;
	public float speedTreshold = 0.1f;

	void Awake() {
		mission = GetComponentInParent<Mission>();
	}

	protected override void OnTriggerEnter(Collider c) {

		base.OnTriggerEnter(c);

		if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer) && 
			type != Type.FINISH) {
			mission.OnPlayerInMissionTrigger(type, true);
		}

	}


	protected override void OnTriggerExit(Collider c) {

		base.OnTriggerExit(c);

		if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer) &&
			type != Type.FINISH) {

			mission.OnPlayerInMissionTrigger(type, false);
		}
	}

	protected override void OnTriggerStay(Collider c) {

		base.OnTriggerStay(c);

		if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer) && 
			type == Type.FINISH) {

			RCC_CarControllerV3 controller = c.GetComponentInParent<RCC_CarControllerV3>();

			// Checked on every stay call; the Finished test keeps a stopped car from finishing the
			// mission again.
			if (controller && controller.speed < speedTreshold && !mission.Finished) {
				mission.FinishMission(missionSuccess);
			}

		}
	}
}

/*
 * Turns gameplay events into Play Games achievements and leaderboard scores. While enabled it
 * listens to mission, pickup, garage-spawn and drowning events, and every 10 seconds reports the
 * total distance of the tracked odometers; disabling stops the timer, sends one last distance
 * report and unsubscribes. Some progress is kept in PlayerPrefs so it survives restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayGamesAchievements : MonoBehaviour
{

	/// <summary>
	/// Cars whose distance counts; Start fills it with every Odometer in the scene and garage
	/// spawns add more.
	/// </summary>
	private List<Odometer> odometers = new List<Odometer>();

	/// <summary>
	/// Flags stored as 1 or 0 in PlayerPrefs so each robbery mission raises the shared robberies
	/// achievement only once per device.
	/// </summary>
	private static bool WheelsMissionComplete {
		get {
			return PlayerPrefs.GetInt ("wheels_mission_complete", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt ("wheels_mission_complete", value ? 1 : 0);
		}
	}
	private static bool JewelryMissionComplete {
		get {
			return PlayerPrefs.GetInt ("jewlery_mission_complete", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt ("jewlery_mission_complete", value ? 1 : 0);
		}
	}
	private static bool StealingATMMissionComplete {
		get {
			return PlayerPrefs.GetInt ("stealing_atm_mission_complete", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt ("stealing_atm_mission_complete", value ? 1 : 0);
		}
	}

	private void OnEnable ()
	{
		StartCoroutine (UpdatePassedDistanceRatingCoroutine ());
		GlobalEvents.onMissionEnd     += GlobalEvents_onMissionEnd;
		GlobalEvents.onWorldItemPickedUp    += GlobalEvents_onWorldItemPickedUp;
		CarManager.onCarSpawnedInGarage     += CarManager_onCarSpawnedInGarage;
		GlobalEvents.onPlayerDrowned   += GlobalEvents_onPlayerDrowned;
	}

	private void OnDisable ()
	{
		StopAllCoroutines ();
		// Reporting once more after stopping the timer keeps the distance driven since the last
		// tick.
		UpdatePassedDistanceRating ();
		GlobalEvents.onMissionEnd     -= GlobalEvents_onMissionEnd;
		GlobalEvents.onWorldItemPickedUp    -= GlobalEvents_onWorldItemPickedUp;
		CarManager.onCarSpawnedInGarage     -= CarManager_onCarSpawnedInGarage;
		GlobalEvents.onPlayerDrowned   -= GlobalEvents_onPlayerDrowned;
	}

	private void GlobalEvents_onPlayerDrowned ()
	{
		PlayGamesInstance.Instance.UnlockAchievement ("ACHIEVEMENT_ID_DROWNED");
	}

	private void CarManager_onCarSpawnedInGarage (RCC_CarControllerV3 car)
	{
		odometers.Add (car.GetComponent<Odometer>());
	}

	private void GlobalEvents_onMissionEnd (Mission mission, bool success)
	{

		if (mission.GetType() == typeof(MultiplayerRace) && success) {
			// BestTime times ticks per second over ticks per millisecond turns seconds into
			// milliseconds: 12.5 gives 12500.
			PlayGamesInstance.Instance.ReportScore("LEADERBOARD_ID_RACE_TIME", (long)((mission as MultiplayerRace).BestTime * System.TimeSpan.TicksPerSecond / System.TimeSpan.TicksPerMillisecond));
		}

		if (mission.GetType () == typeof(GirlMission) && success) {
			PlayGamesInstance.Instance.UnlockAchievement ("ACHIEVEMENT_ID_GIRL_MISSION");
		}

		// Both outcomes unlock an achievement here, unlike the success-only checks.
		if (mission.GetType () == typeof(HomelessGuyMission)) {
			PlayGamesInstance.Instance.UnlockAchievement (success ? "ACHIEVEMENT_ID_HOMELESS_SUCCESS" : "ACHIEVEMENT_ID_HOMELESS_FAIL");
		}

		if (mission.GetType () == typeof(VictimMission)) {
			// Unlocks by the stage the mission ended in, whatever the success flag; other stages
			// unlock nothing.
			switch ((mission as VictimMission).stage) {
			case VictimMission.MissionState.HELP_MAFIA:
				PlayGamesInstance.Instance.UnlockAchievement ("ACHIEVEMENT_ID_HELP_MAFIA");
				break;
			case VictimMission.MissionState.HELP_VICTIM:
				PlayGamesInstance.Instance.UnlockAchievement ("ACHIEVEMENT_ID_HELP_VICTIM");
				break;
			}
		}
		if (mission.GetType () == typeof(ObjectTransportationMission) && success) {
			PlayGamesInstance.Instance.UnlockAchievement ("ACHIEVEMENT_ID_TRANSPORTATION");
		}
		if (mission.GetType () == typeof(StealingATM) && success && !StealingATMMissionComplete) {
			StealingATMMissionComplete = true;
			PlayGamesInstance.Instance.IncrementAchievement ("ACHIEVEMENT_ID_ROBBERIES", 1, 0);
		}
		if (mission.GetType () == typeof(StealingWheelsMission) && success && !WheelsMissionComplete) {
			WheelsMissionComplete = true;
			PlayGamesInstance.Instance.IncrementAchievement ("ACHIEVEMENT_ID_ROBBERIES", 1, 0);
		}
		if (mission.GetType () == typeof(JewelryStoreRobbery) && success && !JewelryMissionComplete) {
			JewelryMissionComplete = true;
			PlayGamesInstance.Instance.IncrementAchievement ("ACHIEVEMENT_ID_ROBBERIES", 1, 0);
		}
	}

	private void GlobalEvents_onWorldItemPickedUp (WorldPickupItem arg)
	{
		if (arg is MoneyPickup) {
			// Money pickups are counted across sessions under the achievement id; the count is
			// written back only while below 50, and reaching 50 unlocks the achievement.
			int moneyCount = PlayerPrefs.GetInt ("ACHIEVEMENT_ID_MONEY_PICKUPS", 0);
			moneyCount++;
			if (moneyCount == 50) {
				PlayGamesInstance.Instance.UnlockAchievement ("ACHIEVEMENT_ID_MONEY_PICKUPS");
			} else {
				PlayerPrefs.SetInt ("ACHIEVEMENT_ID_MONEY_PICKUPS", moneyCount);
			}

		}
	}

	void Start ()
	{
		odometers = new List<Odometer>(FindObjectsOfType<Odometer>());
	}

	void UpdatePassedDistanceRating ()
	{
		float sum = 0;
		foreach (var o in odometers) {
			sum += o.PassedDistance;
		}
		// The summed distance is truncated to a whole number before reporting.
		PlayGamesInstance.Instance.ReportScore ("LEADERBOARD_ID_DISTANCE",(long)sum);
	}


	IEnumerator UpdatePassedDistanceRatingCoroutine ()
	{
		while (true) {
			yield return new WaitForSeconds (10);
			UpdatePassedDistanceRating ();
		}
	}
}

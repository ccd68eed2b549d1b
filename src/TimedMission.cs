/*
 * Adds a countdown to Mission. OnMissionStart prepares the timer coroutine and starts it when
 * startTimerAtStart is set, and OnMissionEnd stops it. The coroutine sends the remaining seconds
 * to the UI every half second, and once the time drops below zero it finishes the mission with
 * successAtTimerEnd.
 */
using System.Collections;
using UnityEngine;

public abstract class TimedMission : Mission {
	protected const float TIMER_UPDATE_TIME = .5f;

	public delegate void TimedMissionDelegate(bool isTimerActive);

	public bool successAtTimerEnd = false;

	public event TimedMissionDelegate onTimerActiveStateChanged;
    
	protected IEnumerator timerCoroutine;

	[Header("Timed mission")]
	public float missionTime = 300f;

	[Space]
	public bool startTimerAtStart = true;

	#region MissionTimer
	/// <summary>
	/// Значение таймера
	/// </summary>
	protected float MissionTimer { get; set; }

	/// <summary>
	/// Идет ли миссия по таймеру
	/// </summary>
	/// <value><c>true</c> if this instance is timer active; otherwise, <c>false</c>.</value>
	public bool IsTimerActive { get; private set; }
	#endregion

	#region Mission implementation

	protected virtual void OnTimerUpdate(float time) { 
		ui.OnUpdateTimer(time, missionTime);
	}

	protected override void OnMissionStart() {
      
		// A fresh enumerator on each start restarts the count from missionTime; StartMissionTimer
		// needs this value to be set first.
		timerCoroutine = StopMissionByTimer();

		if (startTimerAtStart)  StartMissionTimer();
	}

	protected override void OnMissionEnd(bool success) {

		StopMissionTimer();
	}

	#endregion

	protected virtual void StartMissionTimer() {
		Log("Start mission timer");
		StartCoroutine(timerCoroutine);
		IsTimerActive = true;

		if (onTimerActiveStateChanged != null) 
			onTimerActiveStateChanged(IsTimerActive);
	}

	protected virtual void StopMissionTimer() {
		Log("Stop mission timer");
		StopCoroutine(timerCoroutine);
		IsTimerActive = false;

		if (onTimerActiveStateChanged != null) 
			onTimerActiveStateChanged(IsTimerActive);
	}

	#region Timer
	private IEnumerator StopMissionByTimer() {
		MissionTimer = missionTime;
		yield return null; // start mission at next frame

		// Example: a missionTime of 1 shows 1, 0.5 and 0, then the mission finishes after a third
		// wait at −0.5.
		while (MissionTimer >= 0f) {
			OnTimerUpdate(MissionTimer);
         
			yield return new WaitForSeconds(TIMER_UPDATE_TIME);
			MissionTimer -= TIMER_UPDATE_TIME; 
		}

		Log("Mission timer finished");
		FinishMission(successAtTimerEnd);

		yield return null; // wait until mission finish
	}
	#endregion
}

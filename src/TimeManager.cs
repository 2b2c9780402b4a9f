/*
 * Controls Time.timeScale. Pause sets it to 0, and resuming from Pause restores the scale in
 * effect before the pause. Starting from the menu, returning to the menu or retrying sets it to 1.
 * SetTimeScale records the prior value, and resuming depends on that record.
 */
using UnityEngine;

public class TimeManager : Singleton<TimeManager> {
	private float currentTimeScale;
	private float previousTimeScale;
	
	void Awake () {
		currentTimeScale = 1.0f;
		previousTimeScale = 1.0f;
	}
	
	void OnEnable () {
		Singleton<GameStateManager>.instance.OnGameStateChanged += OnGameStateChanged;
	}
	
	void OnDisable () {
		if(Singleton<GameStateManager>.instance) {
			Singleton<GameStateManager>.instance.OnGameStateChanged -= OnGameStateChanged;
		}
	}
	
	private void OnGameStateChanged (GameState newState, GameState previousState) {
		if(newState == GameState.Pause) {
			SetTimeScale(0.0f);
		}
		else if(newState == GameState.Game && previousState == GameState.Pause) {
			// For example, a scale of 0.5 followed by Pause leaves previous at 0.5 and current at
			// 0, so resuming sets 0.5.
			SetTimeScale(previousTimeScale);
		}
		else if(newState == GameState.Game && previousState == GameState.Menu) {
			SetTimeScale(1.0f);
		}
		else if(newState == GameState.Menu || newState == GameState.Retry) {
			SetTimeScale(1.0f);
		}
	}
	
	public float GetTimeScale () {
		return currentTimeScale;
	}
	
	public void SetTimeScale (float value) {
		// Only one level of history is kept, so any further SetTimeScale call while paused changes
		// what resume restores.
		previousTimeScale = currentTimeScale;
		currentTimeScale = value;
		Time.timeScale = currentTimeScale;
	}
}

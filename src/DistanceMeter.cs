using UnityEngine;
using System.Collections;

/// <summary>
/// Adds the car's forward travel to the score as whole units, checking every refreshRate seconds.
/// </summary>
public class DistanceMeter : GameStateListener {
	[SerializeField] private float refreshRate = 0.1f;
	
	private bool running;
	private float lastZ;
	private Transform carTransform;

	void Awake () {
		carTransform = GetComponent<Transform>();
	}

	private void StartMeter () {
		running = true;
		ResetLastZ();
		StartCoroutine("Meter");
	}
	
	private void StopMeter () {
		running = false;
	}
	
	private IEnumerator Meter () {
		WaitForSeconds waiting = new WaitForSeconds(refreshRate);
		
		while(running) {
			CheckDistance();
			
			yield return waiting;
		}
	}
	
	/// <summary>
	/// lastZ must be reset after the car's Z position is moved back, or the jump would count as
	/// negative travel.
	/// </summary>
	public void ResetLastZ () {
		lastZ = carTransform.localPosition.z;
	}
	
	private void CheckDistance () {
		if(lastZ < carTransform.localPosition.z) {// va hacia adelante
			float distToGo = carTransform.localPosition.z - lastZ;
			// Distance is only added once at least one whole unit has built up. lastZ moves by the
			// whole units added, so the fraction carries to the next check: 1.7 adds 1 and keeps 0.7.
			if(distToGo >= 1.0f) {
				int amountToAdd = (int)distToGo;
				Singleton<ScoreManager>.instance.UpdateCurrentDistance(amountToAdd);
				lastZ += amountToAdd;
			}
		}
	}

	protected override void OnGameStateChanged (GameState newState, GameState previousState) {
		if(newState == GameState.Game) {
			StartMeter();
		}
		else if(newState == GameState.Menu || newState == GameState.Retry) {
			StopMeter();
		}
	}
}

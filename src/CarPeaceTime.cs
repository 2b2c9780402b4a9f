/*
 * Gives the car a timed period without collisions. LaunchPeaceTime starts a coroutine that turns
 * off car–obstacle and car–zombie layer collisions and toggles the car's renderer object every
 * flickerPeriod seconds. Once about flickerTime seconds have passed, it restores visibility and
 * collisions. PeaceIsRunning reports whether that period is still active.
 */
using UnityEngine;
using System.Collections;

public class CarPeaceTime : MonoBehaviour {
	[SerializeField] private GameObject carRenderer;
	[SerializeField] private float flickerTime = 3.0f;
	[SerializeField] private float flickerPeriod = 0.25f;
	
	private bool running;
	private int carLayer;
	private int obstacleLayer;
	private int zombieLayer;
	
	void Awake () {
		carLayer = LayerMask.NameToLayer("Car");
		obstacleLayer = LayerMask.NameToLayer("Obstacle");
		zombieLayer = LayerMask.NameToLayer("Zombie");
	}

	public bool PeaceIsRunning () {
		return running;
	}

	public void LaunchPeaceTime () {
		StartCoroutine(Flicking());
	}

	private IEnumerator Flicking () {
		SetIgnoreCollisions(true);
		running = true;
		bool visible = true;
		float duration = 0.0f;
		float timeStamp = Time.time;
		WaitForSeconds waiting = new WaitForSeconds(flickerPeriod);

		while(running) {
			SetCarVisibility(!visible);
			visible = !visible;
			// Elapsed time is summed from Time.time differences. The first pass adds about zero,
			// so with 3 s and 0.25 s the loop ends after about twelve waits and forces the car
			// visible, whatever the toggle state.
			duration += (Time.time - timeStamp);
			timeStamp = Time.time;
			if(duration >= flickerTime) {
				SetCarVisibility(true);
				SetIgnoreCollisions(false);
				running = false;
				yield break;
			}
			yield return waiting;
		}
	}

	private void SetCarVisibility (bool visible) {
		carRenderer.SetActive(visible);
	}
	
	/// <summary>
	/// IgnoreLayerCollision is a global physics setting, so it affects every object on these
	/// layers, not only this car.
	/// </summary>
	private void SetIgnoreCollisions (bool enabled) {
		Physics.IgnoreLayerCollision(carLayer, obstacleLayer, enabled);
		Physics.IgnoreLayerCollision(carLayer, zombieLayer, enabled);
	}
}

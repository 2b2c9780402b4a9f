/*
 * Steers the two front wheel transforms around their local Y axis, but only while the game state
 * is Game. Each LateUpdate reads the turning flag and its sign from CarOrientation and adds to an
 * angle kept within maxAngle of the 180-degree rest angle. Both wheels snap back to rest when
 * turning stops or the state leaves Game.
 */
using UnityEngine;

public class CarWheels : GameStateListener {
	[SerializeField] private Transform wheelFL;
	[SerializeField] private Transform wheelFR;
	
	[SerializeField] private CarOrientation carOrientation;
	[SerializeField] private float rotationSpeed = 5.0f;
	[SerializeField] private float maxAngle = 10.0f;
	private float originalAngle = 180.0f; // estan en el eje Y
	private Quaternion originalRotation;
	
	[SerializeField] private bool running;
	private int rotationState; // 0 = no rotar, 1 = derecha, -1 = izquierda
	private float currentAngle;

	void Awake () {
		running = false;
		rotationState = 0;
		currentAngle = originalAngle;
		originalRotation = Quaternion.AngleAxis(originalAngle, Vector3.up);
	}

	private void ResetWheelOrientation () {
		rotationState = 0;
		currentAngle = originalAngle;
		wheelFL.localRotation = originalRotation;
		wheelFR.localRotation = originalRotation;
	}
	
	void LateUpdate () {
		if(running) {
			if(carOrientation.rotating) {
				// While rotating with a direction of exactly zero, neither branch runs, so the
				// previous rotationState is kept.
				if(carOrientation.direction < 0) {
					// a la izquierda
					rotationState = -1;
				}
				else if(carOrientation.direction > 0) {
					// a la derecha
					rotationState = 1;
				}
			}
			else {
				// Resetting only when a turn was in progress avoids rewriting the wheel rotations
				// every frame while driving straight.
				if(rotationState != 0) {
					ResetWheelOrientation();
				}
			}
			
			if(rotationState != 0) {
				currentAngle += rotationState * rotationSpeed * Time.deltaTime;
				// With the defaults the angle stays in [170, 190]. At 5 degrees per second, going
				// from rest to a limit takes 2 seconds.
				currentAngle = Mathf.Clamp(currentAngle, -maxAngle + originalAngle, maxAngle + originalAngle);
				Quaternion rotation = Quaternion.AngleAxis(currentAngle, Vector3.up);
				wheelFL.localRotation = rotation;
				wheelFR.localRotation = rotation;
			}
		}
	}

	protected override void OnGameStateChanged (GameState newState, GameState previousState) {
		if(newState == GameState.Game) {
			running = true;
		}
		else {
			running = false;
			ResetWheelOrientation();
		}
	}
}

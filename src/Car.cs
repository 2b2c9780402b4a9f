/*
 * Coordinates the car's sibling components around game state changes. It subscribes to
 * GameStateManager while enabled, resets distance tracking when play starts, and restores a
 * destroyed car after Dead or on returning to Menu or Retry. DestroyCar is the entry point for a
 * crash: it does nothing during peace time or if the car is already destroyed. Otherwise it wrecks
 * the car, restores normal time scale and moves the game to Dead.
 */
using UnityEngine;

public class Car : Singleton<Car> {
	private CarMovement carMovement;
	private CarInput carInput;
	private CarOrientation carOrientation;
	private DistanceMeter distanceMeter;
	private CarPeaceTime carPeaceTime;
	private CarDestruction carDestruction;

	private void Awake() {
		this.carMovement = this.GetComponent<CarMovement>();
		this.carInput = this.GetComponent<CarInput>();
		this.carOrientation = this.GetComponent<CarOrientation>();
		this.distanceMeter = this.GetComponent<DistanceMeter>();
		this.carPeaceTime = this.GetComponent<CarPeaceTime>();
		this.carDestruction = this.GetComponent<CarDestruction>();
	}

	private void OnEnable() {
		GameStateManager.instance.OnGameStateChanged += this.OnGameStateChanged;
	}

	private void OnDisable() {
		// Unity's null check skips unsubscribing when the manager no longer exists.
		if (GameStateManager.instance) {
			GameStateManager.instance.OnGameStateChanged -= this.OnGameStateChanged;
		}
	}

	private void OnGameStateChanged(GameState newState, GameState previousState) {
		if (newState == GameState.Game) {
			this.distanceMeter.ResetLastZ();

			// Only a Dead-to-Game transition rebuilds the car and grants peace time; other entries
			// into Game keep the car as it is.
			if (previousState == GameState.Dead) {
				this.ResetCar();
			}
		} else if (newState == GameState.Menu || newState == GameState.Retry) {
			this.ResetCarZPosition();

			if (this.carDestruction.carDestroyed) {
				this.carDestruction.ResetCar();
			}
		}
	}

	public void ResetCarZPosition() {
		Vector3 currentPosition = this.transform.localPosition;
		currentPosition.z = 0;
		this.transform.localPosition = currentPosition;
		this.distanceMeter.ResetLastZ();
	}

	public void DestroyCar() {
		if (this.carPeaceTime.PeaceIsRunning() || this.carDestruction.carDestroyed) {
			return;
		}

		this.carDestruction.DestroyCar();
		TimeManager.instance.SetTimeScale(1f);
		GameStateManager.instance.SetGameState(GameState.Dead);
	}

	private void ResetCar() {
		this.carDestruction.ResetCar();
		this.carPeaceTime.LaunchPeaceTime();
	}
}

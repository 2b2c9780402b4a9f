/*
 * Shows drift smoke while the car turns hard in Game state. Each FixedUpdate it follows
 * CarOrientation's rotating flag and direction and picks the particle system on the outer side of
 * the turn. That system emits only while rotation speed is at least minRotationSpeedToDrift, and
 * the drift sound plays once per turn. When CarOrientation stops rotating, emission, the sound
 * flag and the sound reference are cleared.
 */
using UnityEngine;

public class CarDrift : GameStateListener {
	#region module containers
	[SerializeField]
	private ParticleSystem ptDriftLeft;
	[SerializeField]
	private ParticleSystem ptDriftRight;
	#endregion

	#region module controllers
	private CarOrientation carOrientation;
	#endregion

	#region auxiliar variables
	[SerializeField]
	private float maxRotationSpeed = 300f;
	[SerializeField]
	private float minRotationSpeedToDrift = 200f;
	[SerializeField]
	private float maxValue = 150f;
	[SerializeField]
	private float minValue = 100f;
	private bool running;
	private bool rotating;
	private bool rotatingToLeft;
	private ParticleSystem.EmissionModule activeParticles;
	private FXSource driftSound;
	private bool driftSoundFired;
	#endregion

	private void Awake() {
		this.carOrientation = this.GetComponent<CarOrientation>();
		this.maxRotationSpeed = this.carOrientation.maxRotationSpeed;
	}

	private void FixedUpdate() {
		if (this.running) {
			if (!this.rotating && this.carOrientation.rotating) {
				this.rotating = true;
				this.UpdateCurrentParticleSystem();
			}

			if (this.rotating) {
				// Called again every step so a change of direction mid-turn switches the smoke
				// side, and so a finished turn clears rotating before the speed check below.
				this.UpdateCurrentParticleSystem();

				if (this.rotating) {
					float currentRotationSpeed = this.carOrientation.currentRotationSpeed;
					if (currentRotationSpeed >= this.minRotationSpeedToDrift) {
						this.activeParticles.enabled = true;
						if (!this.driftSoundFired) {
							this.PlayDriftSound();
							this.driftSoundFired = true;
						}
					} else {
						this.activeParticles.enabled = false;
					}
				}	
			}
		}
	}

	private void PlayDriftSound() {
		this.driftSound = AudioManager.instance.FX.PlayFX(FXManager.FX.Drift);
	}

	private void UpdateCurrentParticleSystem() {
		if (this.carOrientation.rotating) {
			// CarOrientation sets direction to -1 or 1, so a direction of -1 selects the right
			// emitter and 1 the left.
			this.rotatingToLeft = (this.carOrientation.direction < 1f);
			// Both emitters are switched off first so at most one emits after this block.
			ParticleSystem.EmissionModule emission = this.ptDriftLeft.emission;
			emission.enabled = false;
			emission = this.ptDriftRight.emission;
			emission.enabled = false;

			if (this.rotatingToLeft) {
				this.activeParticles = this.ptDriftRight.emission;
			} else {
				this.activeParticles = this.ptDriftLeft.emission;
			}
			this.activeParticles.enabled = true;
		} else {
			this.rotating = false;
			this.activeParticles.enabled = false;
			this.driftSoundFired = false;
			this.driftSound = null;
		}
	}

	protected override void OnGameStateChanged(GameState newState, GameState previousState) {
		if (newState == GameState.Game) {
			this.running = true;
		} else {
			this.running = false;
			// A turn cut off by the state change stops its particles here.
			if (this.rotating) {
				this.rotating = false;
				this.activeParticles.enabled = false;
			}
		}
	}
}

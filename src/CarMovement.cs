/*
 * Drives the car forward with physics while running and clamps its velocity each FixedUpdate. It
 * also owns the looping engine sound and puts the car back at the origin on Menu or Retry.
 */
using UnityEngine;

public class CarMovement : GameStateListener {
	#region variable containers
	[SerializeField]
	private bool running;
	[SerializeField]
	private Vector3 velocity;
	#endregion
	#region module containers
	private Transform carTransform;
	private Rigidbody carRB;
	#endregion
	#region auxiliar variables
	[SerializeField]
	private float carAceleration = 500f;
	[SerializeField]
	private Vector3 carMaxSpeed = new Vector3(10f, 0.1f, 10f);
	private FXSource engineAudio;
	private float sideSpeed;
	#endregion

	private void Awake() {
		this.carTransform = this.GetComponent<Transform>();
		this.carRB = this.GetComponent<Rigidbody>();
	}

	private void Start() {
		this.OnGameStateChanged(GameState.Menu, GameState.Menu);
	}

	private void FixedUpdate() {
		if (this.running) {
			// Force is scaled by the fixed step: 500 × 0.02 s gives 10 per step along the car's
			// facing.
			carRB.AddForce(carTransform.forward*carAceleration*Time.fixedDeltaTime);
			Vector3 velocity = this.carRB.velocity;
			// x and z are capped both ways, so an x of -15 becomes -10. y has an upper bound only.
			velocity.x = Mathf.Clamp(velocity.x, -carMaxSpeed.x, carMaxSpeed.x);
			velocity.y = Mathf.Min(velocity.y, carMaxSpeed.y);
			velocity.z = Mathf.Clamp(velocity.z, -carMaxSpeed.z, carMaxSpeed.z);
			this.carRB.velocity = velocity;
			this.velocity = velocity;
		}
	}

	private void ResetCarPosition() {
		this.carTransform.localPosition = Vector3.zero;
		// The car restarts at full forward speed, carMaxSpeed.z along world forward, rather than
		// from rest.
		this.carRB.velocity = (Vector3.forward * this.carMaxSpeed.z);
		this.carRB.angularVelocity = Vector3.zero;
	}

	#region GAME STATE
	
	protected override void OnGameStateChanged (GameState newState, GameState previousState) {
		if ((newState == GameState.Menu) || (newState == GameState.Game)) {
			this.running = true;
			// The engine loop is created only on the Menu-to-Menu call that Start makes; later
			// transitions pause or resume that same source and rely on it existing.
			if ((newState == GameState.Menu) && (previousState == GameState.Menu)) {
				this.engineAudio = AudioManager.instance.FX.PlayFX(FXManager.FX.EngineLoop, true);
			} else {
				this.engineAudio.UnPause();
			}
		} else if ((newState == GameState.Dead) || (newState == GameState.Pause)) {
			this.running = false;
			this.engineAudio.Pause();
		}

		if ((newState == GameState.Menu) || (newState == GameState.Retry)) {
			this.ResetCarPosition();
		}
	}

	#endregion
}

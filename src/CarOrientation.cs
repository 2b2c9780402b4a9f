/*
 * Steers the car from CarInput's side flags by rotating its rigidbody each FixedUpdate while
 * running. A fresh touch starts a turn at defaultRotationSpeed, and holding a side raises the
 * speed by stepRotationSpeed per second up to maxRotationSpeed. Releasing ends the turn; the speed
 * then decays to zero at frictionlessFactor times the step rate while the car keeps yawing in the
 * last direction. CarDrift reads rotating, direction and currentRotationSpeed.
 */
using UnityEngine;

public class CarOrientation : GameStateListener {
	#region variable containers
	[SerializeField]
	private Vector3 localOrientation;
	#endregion

	private bool running;
	public float currentRotationSpeed;
	private Vector3 eulerAux;
	private Quaternion currentRotation;
	//rotation cosntants
	public float defaultRotationSpeed = 150f;
	[SerializeField]
	private float stepRotationSpeed = 300f;
	public float maxRotationSpeed = 300f;
	public float direction;
	[SerializeField]
	private float frictionlessFactor = 5f;
	private Transform carTransform;
	private Rigidbody carRB;
	private CarInput carInput;
	public bool rotating;

	private void Awake() {
		this.carTransform = this.GetComponent<Transform>();
		this.carRB = this.GetComponent<Rigidbody>();
		this.carInput = this.GetComponent<CarInput>();
		this.localOrientation = this.carTransform.forward;
		this.currentRotationSpeed = 0f;
		this.eulerAux = Vector3.zero;
		this.currentRotation = Quaternion.identity;
		this.rotating = false;
	}
	
	private void Start() {
		this.OnGameStateChanged(GameState.Menu, GameState.Menu);
	}

	private void FixedUpdate() {
		if (this.running) {
			if (!this.rotating) {
				//generates rotation
				if (this.carInput.GetIsLeftSideTouched()) {
					this.currentRotationSpeed = this.defaultRotationSpeed;
					// Negative yaw turns left. The step is speed times fixedDeltaTime: 150 × 0.02
					// = 3 degrees.
					this.eulerAux.y = -this.currentRotationSpeed*Time.fixedDeltaTime;
					this.currentRotation = Quaternion.Euler(this.eulerAux);
					this.carRB.MoveRotation(this.carRB.rotation * this.currentRotation);
					this.rotating = true;
					// direction is kept for the decay after release and for CarDrift's emitter
					// choice.
					this.direction = -1f;
				} else if (this.carInput.GetIsRightSideTouched()) {
					this.currentRotationSpeed = this.defaultRotationSpeed;
					this.eulerAux.y = this.currentRotationSpeed*Time.fixedDeltaTime;
					this.currentRotation = Quaternion.Euler(this.eulerAux);
					this.carRB.MoveRotation(this.carRB.rotation * this.currentRotation);
					this.rotating = true;
					this.direction = 1f;
				}  else {
					// Example: from 300 with the defaults, each 0.02 s step removes 300 × 5 × 0.02
					// = 30, so the spin stops within ten steps.
					if (this.currentRotationSpeed != 0) {
						this.currentRotationSpeed = Mathf.Max(this.currentRotationSpeed - (this.stepRotationSpeed*this.frictionlessFactor*Time.fixedDeltaTime), 0f);
						this.eulerAux.y = this.direction * (this.currentRotationSpeed*Time.fixedDeltaTime);
						this.currentRotation = Quaternion.Euler(this.eulerAux);
						this.carRB.MoveRotation(this.carRB.rotation * this.currentRotation);
					} 
				}
			}
			else {
				//generates rotation
				if (this.carInput.GetIsLeftSideTouched()) {
					this.direction = -1f;
					// Example: at 150 with a step of 300, one 0.02 s step adds 6, reaching the 300
					// cap after 25 steps.
					this.currentRotationSpeed = Mathf.Min(this.currentRotationSpeed + (this.stepRotationSpeed*Time.fixedDeltaTime), this.maxRotationSpeed);
					this.eulerAux.y = this.direction * (this.currentRotationSpeed*Time.fixedDeltaTime);
					this.currentRotation = Quaternion.Euler(this.eulerAux);
					this.carRB.MoveRotation(this.carRB.rotation * this.currentRotation);
				} else if (this.carInput.GetIsRightSideTouched()) {
					this.direction = 1f;
					this.currentRotationSpeed = Mathf.Min(this.currentRotationSpeed + (this.stepRotationSpeed*Time.fixedDeltaTime), this.maxRotationSpeed);
					this.eulerAux.y = this.direction * (this.currentRotationSpeed*Time.fixedDeltaTime);
					this.currentRotation = Quaternion.Euler(this.eulerAux);
					this.carRB.MoveRotation(this.carRB.rotation * this.currentRotation); 
				} else {
					// Releasing ends the turn without rotating the car this step; decay starts on
					// the next step through the not-rotating branch.
					this.rotating = false;
				}
			}
			// The stored forward vector feeds GetSideSpeed and GetForwardSpeed, which return its x
			// and z components as unit-direction values, not velocities.
			this.localOrientation = this.carTransform.forward;
		}
	}

	public float GetSideSpeed() {
		return this.localOrientation.x;
	}

	public float GetForwardSpeed() {
		return this.localOrientation.z;
	}

	private void ResetCarPosition() {
		// Resets rotation and speed but leaves direction unchanged.
		this.carTransform.localRotation = Quaternion.identity;
		this.currentRotationSpeed = 0f;
		this.rotating = false;
	}

	#region GAME STATE
	
	protected override void OnGameStateChanged (GameState newState, GameState previousState) {
		if ((newState == GameState.ZombieBonus) || (newState == GameState.Game)) {
			this.running = true;
		} else if ((newState == GameState.Menu) || (newState == GameState.Dead) || (newState == GameState.Pause) || (newState == GameState.Retry)) {
			this.running = false;
		}

		if ((newState == GameState.Menu) || (newState == GameState.Retry)) {
			this.ResetCarPosition();
		}
	}

	#endregion
}

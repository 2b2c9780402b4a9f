/*
 * Turns touch input into left and right flags that CarOrientation reads. While running, each frame
 * checks whether any touch exists and compares the first touch's x to half the screen width
 * captured in Awake. Only one side is flagged at a time.
 */
using UnityEngine;

public class CarInput : GameStateListener {
	#region auxiliar variables
	[SerializeField]
	private bool running;
	[SerializeField]
	private bool touching;
	[SerializeField]
	private bool touchingRightSide;
	[SerializeField]
	private bool touchingLeftSide;
	[SerializeField]
	private float x;
	private float halfWidth;
	#endregion

	private void Awake() {
		this.halfWidth = Screen.width * 0.5f;
	}

	private void Start() {
		// Starts from the Menu state, so input is off and the flags begin cleared.
		this.OnGameStateChanged(GameState.Menu, GameState.Menu);
	}

	private void Update() {
		if (this.running) {
			this.touching = this.IsTouching();

			if (this.touching) {
				this.touchingLeftSide = this.IsTouchingLeftSide();
				this.touchingRightSide = !this.touchingLeftSide;
			} else {
				this.touchingLeftSide = false;
				this.touchingRightSide = false;
			}
		}
	}

	private bool IsTouching() {
		return (Input.touchCount > 0);
	}

	private bool IsTouchingLeftSide() {
		// Example: on a 1080-pixel-wide screen halfWidth is 540, so a touch at x 300 gives -240
		// and counts as left; exactly 540 counts as right.
		this.x = Input.GetTouch(0).position.x - this.halfWidth;
		return (this.x < 0f);
	}

	public bool GetIsLeftSideTouched() {
		return this.touchingLeftSide;
	}

	public bool GetIsRightSideTouched() {
		return this.touchingRightSide;
	}

	#region GAME STATE

	protected override void OnGameStateChanged(GameState newState, GameState previousState) {
		// Other states leave running unchanged. While stopped, the side flags keep their last
		// values until Menu or Retry clears them for the next run.
		if ((newState == GameState.ZombieBonus) || (newState == GameState.Game)) {
			this.running = true;
		} else if ((newState == GameState.Menu) || (newState == GameState.Dead) || (newState == GameState.Pause) || (newState == GameState.Retry)) {
			this.running = false;
		}

		if ((newState == GameState.Menu) || (newState == GameState.Retry)) {
			this.touchingLeftSide = false;
			this.touchingRightSide = false;
		}
	}

	#endregion
}

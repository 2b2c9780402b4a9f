/*
 * Starts and continues runs and plays the zombie bonus slow-motion effect. StartNewGame waits one
 * frame before clearing usedContinues and entering Game, and Continue counts a continue and
 * re-enters Game. ZombieBonusDead adds one currency and starts a coroutine that drives time scale,
 * music pitch and camera field of view from three curves over maxBulletTimeDuration seconds of
 * real time.
 */
using UnityEngine;
using System.Collections;

public class GameManager : Singleton<GameManager> {
	#region auxiliar variables
	[SerializeField]
	private float maxBulletTimeDuration = 2f;
	[SerializeField]
	private float maxCameraFOV = 35f;
	[SerializeField]
	private float minCameraFOV = 29f;
	[SerializeField]
	private AnimationCurve bulletTimeProgression;
	[SerializeField]
	private AnimationCurve cameraFOVProgression;
	[SerializeField]
	private AnimationCurve zombieBonusPitch;

	private bool running;
	#endregion

	public int usedContinues;

	private void OnEnable() {
		GameStateManager.instance.OnGameStateChanged += this.OnGameStateChanged;
	}

	private void OnGameStateChanged(GameState newState, GameState previousState) {
		// StopAllCoroutines cancels a running bonus effect, so time scale, music pitch and field of
		// view are restored by hand here.
		if (newState == GameState.Pause || newState == GameState.Dead) {
			this.running = false;
			this.StopAllCoroutines();
			TimeManager.instance.SetTimeScale(1f);
			AudioManager.instance.music.SetGameMusicPitch(1f);
			Camera.main.fieldOfView = this.maxCameraFOV;
		}
	}

	public void StartNewGame() {
		this.StartCoroutine("ResetGameAndSetGame");
		GameServices.instance.ReportAchievementProgress(GameServices.Achievements.FIRSTPLAY);
	}

	public void Continue() {
		this.usedContinues++;
		GameStateManager.instance.SetGameState(GameState.Game);
	}

	private IEnumerator ResetGameAndSetGame() {
		yield return null;
		this.usedContinues = 0;
		GameStateManager.instance.SetGameState(GameState.Game);
	}

	public void ZombieBonusDead() {
		EconomyManager.instance.AddCurrencyAmount(1);
		this.StartCoroutine("ZombieBonusEffect");
	}

	IEnumerator ZombieBonusEffect() {
		this.running = true;
		float progress = 0f;
		float bulletTimeDuration = 0f;

		while (this.running) { 
			// Progress uses unscaled time so the slowdown does not stretch its own duration; with
			// 2 s set and 1 s elapsed, progress is 0.5.
			progress = bulletTimeDuration / maxBulletTimeDuration; 
			TimeManager.instance.SetTimeScale(this.bulletTimeProgression.Evaluate(progress)); 
			AudioManager.instance.music.SetGameMusicPitch(this.zombieBonusPitch.Evaluate(progress));
			float cameraProgress = this.cameraFOVProgression.Evaluate(progress);
			Camera.main.fieldOfView = Mathf.Lerp(this.minCameraFOV, this.maxCameraFOV, cameraProgress);
			bulletTimeDuration += Time.unscaledDeltaTime; 
			
			// The last frame evaluates the curves at progress 1 or more before restoring time
			// scale and pitch; field of view keeps the value from that frame.
			if (progress >= 1f) { 
				this.running = false; 
				TimeManager.instance.SetTimeScale(1f); 
				AudioManager.instance.music.SetGameMusicPitch(1f);
				yield break;
			} 

			yield return null;
		}
	}
	
	/// <summary>
	/// Unity's null check skips unsubscribing when the manager no longer exists.
	/// </summary>
	private void OnDestroy() {
		if (GameStateManager.instance) {
			GameStateManager.instance.OnGameStateChanged -= this.OnGameStateChanged;
		}
	}
}

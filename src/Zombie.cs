/*
 * A zombie placed in a track section. When the car's detector trigger enters, it walks toward the
 * car until the detector leaves, the car is destroyed or it dies. Any other collider kills it: the
 * mesh hides, blood and parts effects show, a kill is scored and sounds play. Bonus zombies also
 * float a star upward and notify GameManager. ResetZombie restores the spawn state when its
 * section is pooled again.
 */
using UnityEngine;
using System.Collections;

public class Zombie : MonoBehaviour {
	private const float REFRESH_RATE = 0.01f;
	private const float ROTATION_SPEED = 25.0f;
	/// <summary>
	/// Works out to 0.2. Steps are scaled by the unnormalized direction, so the zombie closes 0.2
	/// of the remaining gap per second.
	/// </summary>
	private const float MOVEMENT_SPEED = 50.0f * 0.004f;
	
	public bool isDead;
	public bool followingCar;
	
	[SerializeField] private bool isZombieBonus;
	[SerializeField] private GameObject zombieMesh;
	[SerializeField] private GameObject bloodParticles;
	[SerializeField] private GameObject partsParticles;
	[SerializeField] private GameObject bloodDecal;
	[SerializeField] private Transform starCurrency;
	[SerializeField] private float starSpeed = 10.0f;
	
	private Vector3 initialPosition;
	private Vector3 originalEulerRotation = new Vector3(0.0f, 180.0f, 0.0f);
	private int carDetectorLayer;
	private Animator animator;
	[SerializeField] private Transform shadow;
	private Quaternion originalRotationShadow;
	
	void Awake () {
		carDetectorLayer = LayerMask.NameToLayer("CarDetector");
		// The local position at Awake is where ResetZombie puts the zombie back.
		initialPosition = transform.localPosition;
		animator = GetComponentInChildren<Animator>();
		// Fixes the shadow's world yaw at 180. UpdateRotation reapplies that rotation after each
		// turn, so the shadow never spins with the body.
		shadow.eulerAngles = originalEulerRotation;
		originalRotationShadow = shadow.rotation;
		
		if(isZombieBonus) {
			ResetStar();
		}
	}

	void OnTriggerEnter (Collider other) {
		if(!isDead) {
			// Any other layer, the car's body included, kills the zombie.
			if(other.gameObject.layer == carDetectorLayer) {
				StartToFollowCar();
			}
			else {
				ZombieDead();
			}
		}
	}
	
	void OnTriggerExit (Collider other) {
		if(!isDead && other.gameObject.layer == carDetectorLayer) {
			StopToFollow();
		}
	}

	/// <summary>
	/// Following stops and the walking animation ends. The loop exits on its next check.
	/// </summary>
	private void OnCarDestroyed () {
		StopToFollow();
	}

	void OnDisable () {
		CarDestruction.OnCarDestroyed -= OnCarDestroyed;
	}

	private void StartToFollowCar () {
		followingCar = true;
		animator.SetBool("walking", true);
		// Started by name so that it can be stopped by name: a loop still waiting from an earlier
		// entry is stopped, so only one runs. Otherwise the loop ends on its own once followingCar
		// or isDead changes.
		StopCoroutine("FollowCar");
		StartCoroutine("FollowCar");
		Singleton<AudioManager>.instance.FX.PlayFX(FXManager.FX.ZombieAlert, false);
	}
	
	private void StopToFollow () {
		followingCar = false;
		animator.SetBool("walking", false);
	}

	private void ResetStar () {
		starCurrency.gameObject.SetActive(false);
		starCurrency.localPosition = Vector3.zero;
	}
	
	private IEnumerator StarAnimation () {
		starCurrency.gameObject.SetActive(true);
		starCurrency.rotation = Quaternion.identity;
		starCurrency.LookAt(Camera.main.transform);
		
		// Rises until local Y reaches 50, which at the default speed of 10 takes about 5 seconds.
		while(starCurrency.localPosition.y < 50.0f) {
			Vector3 pos = starCurrency.localPosition;
			pos.y += starSpeed * Time.deltaTime;
			starCurrency.localPosition = pos;
			yield return null;
		}
		
		ResetStar();
	}
	
	private IEnumerator FollowCar () {
		WaitForSeconds waiting = new WaitForSeconds(REFRESH_RATE);
		// Subscribed only while following and removed when the loop ends or the zombie is disabled,
		// so a car destroyed later does not call zombies that are not following.
		CarDestruction.OnCarDestroyed -= OnCarDestroyed;
		CarDestruction.OnCarDestroyed += OnCarDestroyed;
		Transform car = Singleton<Car>.instance.transform; // lo arma al inicio para no hacer getcomponent por cada espera
		Vector3 direction = Vector3.zero;
		
		// WaitForSeconds uses scaled time, so this loop stalls while the time scale is 0.
		while(!isDead && followingCar) {
			yield return waiting;
			
			// For example, 10 units away with a deltaTime of 0.02, one step moves 10 × 0.2 × 0.02
			// = 0.04.
			direction = (car.position - transform.position);
			UpdateRotation(direction);
			MoveTo(direction);
		}
		
		CarDestruction.OnCarDestroyed -= OnCarDestroyed;
	}
	
	private void UpdateRotation (Vector3 direction) {
		// hacia el carro
		Quaternion rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), ROTATION_SPEED * Time.deltaTime);
		transform.rotation = rotation;
		// Keeps only the yaw, so the zombie stays upright however the car's height differs.
		transform.eulerAngles = Vector3.up * transform.eulerAngles.y;
		shadow.rotation = originalRotationShadow;
	}
	
	private void MoveTo (Vector3 direction) {
		Vector3 position = transform.position;
		position += direction * MOVEMENT_SPEED * Time.deltaTime;
		transform.position = position;
	}
	
	private void ZombieDead () {
		// Set first so later trigger events are ignored. The follow loop also ends on its next
		// check.
		isDead = true;
		if(followingCar) {
			StopToFollow();
		}
		zombieMesh.gameObject.SetActive(false);
		bloodParticles.SetActive(true);
		bloodDecal.SetActive(true);
		partsParticles.SetActive(true);
		Singleton<ScoreManager>.instance.UpdateCurrentZombies();
		Singleton<AudioManager>.instance.FX.PlayFX(FXManager.FX.ZombieDead, false);
		Singleton<AudioManager>.instance.FX.PlayFX(FXManager.FX.BodyBreak, false);
		
		if(isZombieBonus) {
			StartCoroutine(StarAnimation());
			Singleton<GameManager>.instance.ZombieBonusDead();
		}
	}
	
	/// <summary>
	/// Stopping the follow clears followingCar, so any running loop ends after its current wait.
	/// </summary>
	public void ResetZombie () {
		transform.localPosition = initialPosition;
		if(followingCar) {
			StopToFollow();
		}
		isDead = false;
		zombieMesh.gameObject.SetActive(true);
		bloodParticles.SetActive(false);
		bloodDecal.SetActive(false);
		partsParticles.SetActive(false);
	}
}

/*
 * Swaps the intact car for its wreck. DestroyCar stops the rigidbody, shows explosion and smoke,
 * and hides the intact mesh. One frame later it launches every part from the car's position, shows
 * the destroyed mesh, plays two sounds and raises the static OnCarDestroyed event. ResetCar
 * reverses all of this and returns each part to its stored pose.
 */
using UnityEngine;
using System.Collections;

public class CarDestruction : MonoBehaviour {
	public delegate void BasicDelegate();
	public static event BasicDelegate OnCarDestroyed;

	[SerializeField]
	private ParticleSystem ptExplosion;
	[SerializeField]
	private ParticleSystem ptSmoke;
	[SerializeField]
	private GameObject carMesh;
	[SerializeField]
	private GameObject destroyedCarMesh;
	[SerializeField]
	private CarPart[] parts;
	[SerializeField]
	private float explosionForce = 5f;

	private Rigidbody carRB;
	
	/// <summary>
	/// Read by Car to ignore repeat hits and to decide whether Menu or Retry needs a reset.
	/// </summary>
	public bool carDestroyed;

	private void Start() {
		this.carDestroyed = false;
		this.carRB = this.GetComponent<Rigidbody>();
	}

	public void DestroyCar() {
		this.StartCoroutine(this.Destruction());
	}

	IEnumerator Destruction () {
		this.carRB.velocity = Vector3.zero;
		this.carRB.angularVelocity = Vector3.zero;
		this.ptExplosion.gameObject.SetActive(true);
		this.ptSmoke.gameObject.SetActive(true);
		this.carMesh.gameObject.SetActive(false);
		// carDestroyed is set at once, so a second hit before the parts launch is ignored.
		this.carDestroyed = true;
		// The parts launch on the frame after DestroyCar, not within the same call.
		yield return null;

		for (int i = 0; i < this.parts.Length; i++) {
			this.parts[i].Launch(this.explosionForce, this.transform.position);
		}
		this.destroyedCarMesh.gameObject.SetActive(true);
		AudioManager.instance.FX.PlayFX(FXManager.FX.CarExplosion);
		AudioManager.instance.FX.PlayFX(FXManager.FX.Explosion);

		if (OnCarDestroyed != null) {
			OnCarDestroyed();
		}
	}

	public void ResetCar() {
		this.carDestroyed = false;
		
		for (int i = 0; i < this.parts.Length; i++) {
			this.parts[i].ResetPart();
		}
		
		this.ptExplosion.gameObject.SetActive(false);
		this.ptSmoke.gameObject.SetActive(false);
		this.carMesh.gameObject.SetActive(true);
		this.destroyedCarMesh.gameObject.SetActive(false);
	}
}

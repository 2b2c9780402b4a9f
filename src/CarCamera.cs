/*
 * Holds the camera pivot at its starting world rotation by reapplying it each LateUpdate, so the
 * view does not turn with the car; the pivot defaults to the parent transform.
 */
using UnityEngine;

public class CarCamera : MonoBehaviour {
	#region auxiliar variables
	private Quaternion originalRotation;
	#endregion
	#region module containers
	[SerializeField]
	private Transform pivot;
	#endregion

	#region module controllers
	private Car car;
	#endregion

	private void Awake() {
		this.car = GameObject.FindObjectOfType(typeof(Car)) as Car;
		if (!this.pivot) {
			this.pivot = this.transform.parent;
		}
		this.originalRotation = this.pivot.rotation;
	}

	private void LateUpdate() {
		this.pivot.rotation = this.originalRotation;
	}
}

/*
 * One piece of the wreck. It stays hidden, with its collider off and its body kinematic, until
 * Launch shows it and enables physics. One frame later Launch applies an explosion force from the
 * given origin with a 2-unit radius. ResetPart freezes the piece again and restores the local pose
 * captured in Awake.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Rigidbody))]
public class CarPart : MonoBehaviour {
	private Rigidbody partRB;
	private MeshRenderer render;
	private Collider partCollider;
	private Vector3 originalPosition;
	private Quaternion originalRotation;

	/// <summary>
	/// Reset runs when the component is added or reset in the editor; Awake repeats the setup if
	/// partRB is not assigned.
	/// </summary>
	private void Reset() {
		this.partRB = this.GetComponent<Rigidbody>();
		this.partRB.drag = 1f;
		this.partRB.isKinematic = true;
	}

	private void Awake() {
		if (!this.partRB) {
			this.partRB = this.GetComponent<Rigidbody>();
			this.partRB.drag = 1f;
			this.partRB.isKinematic = true;
		}

		this.render = this.GetComponent<MeshRenderer>();
		this.render.enabled = false;
		this.partCollider = this.GetComponent<Collider>();
		this.partCollider.enabled = false;
		this.originalPosition = this.transform.localPosition;
		this.originalRotation = this.transform.localRotation;
	}

	public void Launch(float force, Vector3 origin) {
		this.StartCoroutine(this.Explode(force, origin));
	}

	IEnumerator Explode(float force, Vector3 origin) {
		this.render.enabled = true;
		this.partCollider.enabled = true;
		this.partRB.isKinematic = false;
		yield return null;
		this.partRB.AddExplosionForce(force, origin, 2f);
	}

	public void ResetPart() {
		this.partRB.isKinematic = true;
		this.partRB.velocity = Vector3.zero;
		this.partRB.angularVelocity = Vector3.zero;
		this.transform.localPosition = this.originalPosition;
		this.transform.localRotation = this.originalRotation;
		this.render.enabled = false;
		this.partCollider.enabled = false;
	}
}

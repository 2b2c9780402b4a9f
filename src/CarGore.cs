/*
 * Tints the car's drift and dust particles with gore colours after it touches a dead zombie.
 * Trigger callbacks on the Zombie layer set resetTime while the tracked zombie is dead. Update
 * then restarts a shared timer, switches on whichever tint is off, and reverts each tint once the
 * timer passes that tint's duration. Staying in contact with a dead zombie keeps restarting the
 * timer.
 */
using UnityEngine;

public class CarGore : MonoBehaviour {
	#region module containers
	[SerializeField]
	private ParticleSystem[] ptDrift;
	[SerializeField]
	private ParticleSystem[] ptDust;
	[SerializeField]
	private TrailRenderer[] trail;
	#endregion

	#region auxiliar variables
	[SerializeField]
	private Color goreDriftColor;
	[SerializeField]
	private Color originalDriftColor;
	[SerializeField]
	private Color goreDustColor;
	[SerializeField]
	private Color originalDustColor;
	[SerializeField]
	private Gradient goreTrailGradient;
	[SerializeField]
	private Gradient originalTrailGradient;
	[SerializeField]
	private float goreDriftDuration;
	[SerializeField]
	private float goreDustDuration;
	[SerializeField]
	private float goreTrailDuration;

	private Zombie currentZombie;
	private int zombieLayer;
	private float currentTimeStamp;
	private bool resetTime;
	private bool goreDrift;
	private bool goreDust;
	#endregion

	private void Awake() {
		this.zombieLayer = LayerMask.NameToLayer("Zombie");
		this.resetTime = false;
		this.goreDrift = false;
		this.goreDust = false;
	}

	private void Start () {
		this.SetGoreDrift(false);
		this.SetGoreDust(false);
	}

	private void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == this.zombieLayer) {
			// Only the most recently entered zombie is tracked, and any trigger exit clears it,
			// whatever layer leaves.
			this.currentZombie = other.GetComponent<Zombie>();

			if (this.currentZombie.isDead) {
				this.resetTime = true;
			}
		}
	}

	private void OnTriggerExit(Collider other) {
		this.currentZombie = null;
	}

	private void OnTriggerStay(Collider other) {
		if ((other.gameObject.layer == this.zombieLayer) && this.currentZombie && this.currentZombie.isDead) {
			this.resetTime = true;
		}
	}

	private void Update() {
		if (this.resetTime) {
			// One timer serves both effects: with drift at 1 s and dust at 2 s, drift reverts 1 s
			// and dust 2 s after the last contact.
			this.currentTimeStamp = 0f;
			this.resetTime = false;
			if (!this.goreDrift) {
				this.SetGoreDrift(true);
			}
			if (!this.goreDust) {
				this.SetGoreDust(true);
			}
		}

		if (this.goreDrift || this.goreDust) {
			this.currentTimeStamp += Time.deltaTime;
		}

		if (this.goreDrift && this.currentTimeStamp >= this.goreDriftDuration) {
			this.SetGoreDrift(false);
		}

		if (this.goreDust && this.currentTimeStamp >= this.goreDustDuration) {
			this.SetGoreDust(false);
		}
	}

	/// <summary>
	/// Sets startColor on every system, which affects particles emitted from now on.
	/// </summary>
	private void SetGoreDrift(bool enabled) {
		if (enabled) {
			for (int i = 0; i < this.ptDrift.Length; i++) {
				this.ptDrift[i].startColor = this.goreDriftColor;
			}
		} else {
			for (int i = 0; i < this.ptDrift.Length; i++) {
				this.ptDrift[i].startColor = this.originalDriftColor;
			}
		}
		this.goreDrift = enabled;
	}

	private void SetGoreDust(bool enabled) {
		if (enabled) {
			for (int i = 0; i < this.ptDust.Length; i++) {
				this.ptDust[i].startColor = this.goreDustColor;
			}
		} else {
			for (int i = 0; i < this.ptDust.Length; i++) {
				this.ptDust[i].startColor = this.originalDustColor;
			}
		}
		this.goreDust = enabled;
	}
}

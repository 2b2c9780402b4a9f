/*
 * Any collider entering this trigger, whatever its layer, destroys the car through the Car
 * singleton.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	void OnTriggerEnter (Collider other) {
		Singleton<Car>.instance.DestroyCar();
	}
}

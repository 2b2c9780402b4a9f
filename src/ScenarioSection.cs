/*
 * Tags a track section with its difficulty. ResetSection restores every zombie the section lists,
 * so a pooled section comes back in its starting state.
 */
using UnityEngine;

public class ScenarioSection : MonoBehaviour {
	/// <summary>
	/// None marks a section with no difficulty assigned. Such sections are skipped at registration.
	/// </summary>
	public enum Dificulty {
		None,
		Plain,
		PlainAndZombies,
		ObstaclesAndZombies,
		HardcoreObstaclesAndZombies
	}
	
	public Dificulty difficulty;
	
	[SerializeField] Zombie[] zombies;
	
	public void ResetSection () {
		for(int i=0; i<zombies.Length; i++) {
			zombies[i].ResetZombie();
		}
	}
}

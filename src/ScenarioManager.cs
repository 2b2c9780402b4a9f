/*
 * Builds an endless track from pooled sections, kept in inactive and active lists keyed by
 * difficulty. Three sections (back, current, next) sit sectionDepth apart. When the car reaches
 * the next section's origin, the back one returns to the pool and a new one is drawn ahead, with
 * its difficulty rolled from the DificultyConfig for currentDificulty. That difficulty steps up as
 * the distance score crosses thresholds during Game. Every resetWorldFrequency advances, the
 * sections and the car are moved back near zero, and the Menu and Retry states rebuild the
 * starting layout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ScenarioManager : GameStateListener {
	/// <summary>
	/// Serializable so an array of these, one per difficulty, can be edited in the inspector.
	/// </summary>
	[Serializable]
	public class DificultyConfig {
		public ScenarioSection.Dificulty dificulty;
		public int distanceThreshold; // cada cuanto sube de dificultad
		
		public float plainProbability;
		public float plainAndZombieProbability;
		public float obstacleAndZombieProbability;
		public float hardcordeObstacleAndZombieProbability;

		public DificultyConfig () {
			dificulty = ScenarioSection.Dificulty.None;
			distanceThreshold = 0;
			plainProbability = 1.0f;
			plainAndZombieProbability = 1.0f;
			obstacleAndZombieProbability = 1.0f;
			hardcordeObstacleAndZombieProbability = 1.0f;
		}

		/// <summary>
		/// Tries the hardest type first and draws a new value in [0,1] for each test. For example,
		/// with hardcore 0.2 and obstacles 0.5, Hardcore comes up 20% of the time and
		/// ObstaclesAndZombies 0.8×0.5 = 40%. With plainAndZombie at 1.0, nearly all the rest is
		/// PlainAndZombies.
		/// </summary>
		public ScenarioSection.Dificulty GetRandomDificultyConfigBased () {
			// la suerte es de mayor a menor dificultad
			float luck = UnityEngine.Random.Range(0.0f, 1.0f);
			if(hardcordeObstacleAndZombieProbability > luck) {
				return ScenarioSection.Dificulty.HardcoreObstaclesAndZombies;
			}
			
			luck = UnityEngine.Random.Range(0.0f, 1.0f);
			if(obstacleAndZombieProbability > luck) {
				return ScenarioSection.Dificulty.ObstaclesAndZombies;
			}
			
			luck = UnityEngine.Random.Range(0.0f, 1.0f);
			if(plainAndZombieProbability > luck) {
				return ScenarioSection.Dificulty.PlainAndZombies;
			}
			
			luck = UnityEngine.Random.Range(0.0f, 1.0f);
			if(plainProbability > luck) {
				return ScenarioSection.Dificulty.Plain;
			}
			
			// Reached only when every roll fails, and returns this config's own difficulty.
			return dificulty;
		}
	}

	/// <summary>
	/// The pooled sections. Each needs a difficulty other than None, or it is left out of the pool.
	/// </summary>
	public ScenarioSection[] sections;
	[SerializeField] private DificultyConfig[] dificultyConfig;
	[SerializeField] private float sectionDepth = 80.0f;
	[SerializeField] private int resetWorldFrequency = 100;
	[SerializeField] private bool running;

	/// <summary>
	/// Between them, these two maps hold each registered section in exactly one list. PlaceSection
	/// and HideSection move sections from one map to the other.
	/// </summary>
	private Dictionary<ScenarioSection.Dificulty, List<ScenarioSection>> activeSections;
	private Dictionary<ScenarioSection.Dificulty, List<ScenarioSection>> inactiveSections;
	/// <summary>
	/// Far-off parking position for sections that are not in use.
	/// </summary>
	public Vector3 inactivePosition = new Vector3(9000.0f, 9000.0f, 9000.0f);

	[SerializeField] private GameState currentGameState;
	private int currentPeriod;
	[SerializeField] private Transform wrongWayObstacle;

	private Transform carTransform;
	private ScenarioSection backSection;
	private ScenarioSection currentSection;
	private ScenarioSection nextSection;

	/// <summary>
	/// The order in which CheckIfDificultyMustBeIncreased steps the difficulty.
	/// </summary>
	private ScenarioSection.Dificulty[] dificulties;
	public ScenarioSection.Dificulty currentDificulty;
	private int currentIndexDificulty;
	/// <summary>
	/// Distance score at which the next step happens. A negative value means no further rise.
	/// </summary>
	private int nextDistanceThreshold;
	private bool checkingDificulty;

	void Awake () {
		// prepara el almacen
		inactiveSections = new Dictionary<ScenarioSection.Dificulty, List<ScenarioSection>>();
		activeSections = new Dictionary<ScenarioSection.Dificulty, List<ScenarioSection>>();
		
		dificulties = new ScenarioSection.Dificulty[] {
			ScenarioSection.Dificulty.Plain,
			ScenarioSection.Dificulty.PlainAndZombies,
			ScenarioSection.Dificulty.ObstaclesAndZombies,
			ScenarioSection.Dificulty.HardcoreObstaclesAndZombies
		};

		// almacena al coche
		carTransform = FindObjectOfType<Car>().transform;
		
		// Registering must come first, because placement draws from the inactive lists.
		// SetDificulty has not run yet, so these first draws use dificultyConfig[0].
		RegisterSections();
		PlaceInitialSections();
		running = true;
	}
	
	void Start () {
		currentGameState = Singleton<GameStateManager>.instance.GetCurrentGameState();
		SetDificulty(ScenarioSection.Dificulty.Plain);
	}

	private void RegisterSections () {
		// Creates one list pair per enum value, None included, so no dictionary lookup can miss a
		// key.
		foreach(ScenarioSection.Dificulty type in Enum.GetValues(typeof(ScenarioSection.Dificulty))) {
			inactiveSections.Add(type, new List<ScenarioSection>());
			activeSections.Add(type, new List<ScenarioSection>());
		}
		
		for(int i=0; i<sections.Length; i++) {
			ScenarioSection sec = sections[i];
			ScenarioSection.Dificulty dif = sec.difficulty;
			if(dif != ScenarioSection.Dificulty.None) {
				inactiveSections[dif].Add(sec);
				// Parked and disabled until PlaceSection draws it.
				sec.transform.localPosition = inactivePosition;
				sec.gameObject.SetActive(false);
			}
			else {
				Debug.LogWarning("Seccion sin dificultad asignada.", sec.gameObject);
			}
		}
	}

	private void PlaceInitialSections () {
		// PlaceSection ignores its difficulty argument and rolls one from the current config, so
		// these first sections may not be Plain. The lines below assume at least three are in the
		// Plain active list.
		for(int i=0; i<3; i++) {
			PlaceSection(ScenarioSection.Dificulty.Plain, Vector3.zero);
		}
		
		backSection = activeSections[ScenarioSection.Dificulty.Plain][0];
		currentSection = activeSections[ScenarioSection.Dificulty.Plain][1];
		nextSection = activeSections[ScenarioSection.Dificulty.Plain][2];
		
		ResetSectionPositions();
	}

	private void ResetSectionPositions () {
		// With a depth of 80 this gives back at -80, current at 0 and next at 80. The wrong-way
		// obstacle goes at -40, halfway into the back section.
		backSection.transform.localPosition = Vector3.forward * -sectionDepth;
		currentSection.transform.localPosition = Vector3.zero;
		nextSection.transform.localPosition = Vector3.forward * sectionDepth;
		wrongWayObstacle.transform.localPosition = Vector3.forward * -sectionDepth * 0.5f;
	}

	private void HideSection (ScenarioSection section) {
		section.transform.localPosition = inactivePosition;
		section.ResetSection();
		section.gameObject.SetActive(false);
		// The section goes back into the pool under its own difficulty, after its zombies are
		// reset.
		activeSections[section.difficulty].Remove(section);
		inactiveSections[section.difficulty].Add(section);
	}
	
	private void HideAll () {
		foreach(ScenarioSection.Dificulty type in Enum.GetValues(typeof(ScenarioSection.Dificulty))) {
			// The count is read once and index 0 is always used, because each HideSection call
			// removes the first element of the list.
			for(int j=0, len=activeSections[type].Count; j<len; j++) {
				HideSection(activeSections[type][0]);
			}
		}
	}

	private ScenarioSection PlaceSection (ScenarioSection.Dificulty dificulty, Vector3 position) {
		
		// bsca al azar
		ScenarioSection.Dificulty randomDificulty = dificultyConfig[currentIndexDificulty].GetRandomDificultyConfigBased();
		
		// extrae una seccion del dif recibido del store de inactivas
		int index = UnityEngine.Random.Range(0, inactiveSections[randomDificulty].Count);

		ScenarioSection section = inactiveSections[randomDificulty][index];
		inactiveSections[section.difficulty].Remove(section);
		activeSections[section.difficulty].Add(section);
		
		// la coloca en posicion
		section.transform.localPosition = position;
		section.gameObject.SetActive(true);
		return section;
	}

	/// <summary>
	/// Runs only when the car crosses into a new section and checkingDificulty is set. For example,
	/// if the PlainAndZombies threshold is 500, the first crossing at distance 500 or more moves to
	/// ObstaclesAndZombies and loads that config's threshold. The modulo wraps Hardcore back to
	/// Plain.
	/// </summary>
	private void CheckIfDificultyMustBeIncreased () {
		if(nextDistanceThreshold < 0) {
			return; // ya esta en la mayor dificultad
		}
		int currentDistance = Singleton<ScoreManager>.instance.GetCurrentScore().distance;
		if(currentDistance >= nextDistanceThreshold) {
			// aumenta dificutlad
			int index = Array.IndexOf(dificulties, currentDificulty);
			index = (index + 1)%dificulties.Length;
			SetDificulty(dificulties[index]);
		}
	}

	/// <summary>
	/// If no config matches, the previous threshold and index are kept.
	/// </summary>
	private void SetDificulty (ScenarioSection.Dificulty dificulty) {
		currentDificulty = dificulty;
		for(int i=0; i<dificultyConfig.Length; i++) {
			if(dificultyConfig[i].dificulty == currentDificulty) {
				nextDistanceThreshold = dificultyConfig[i].distanceThreshold;
				currentIndexDificulty = i;
				break;
			}
		}
	}

	void Update () {
		if(running) {
			// The shift happens when the car's Z reaches the next section's origin. For example,
			// with next at 160, a car Z of 160 triggers it.
			if(carTransform.localPosition.z >= nextSection.transform.localPosition.z) {
				// el coche pasó el umbral de la siguiente seccion

				if(checkingDificulty) {
					CheckIfDificultyMustBeIncreased();
				}

				HideSection(backSection);
				
				backSection = currentSection;
				currentSection = nextSection;
				// The new next section goes one depth past the new current one. With current at
				// 160 and a depth of 80, that is 240.
				nextSection = PlaceSection(currentDificulty, currentSection.transform.localPosition + Vector3.forward * sectionDepth);
				wrongWayObstacle.transform.localPosition = currentSection.transform.localPosition - Vector3.forward * (0.5f*sectionDepth);

				currentPeriod++;

				// With the default of 100, every hundredth shift puts the three sections back at
				// -depth, 0 and +depth and asks Car to reset its Z.
				if(currentPeriod%resetWorldFrequency == 0) {
					// regresa el mundo a 0, para que no pierda precision con distancias grandes
					ResetSectionPositions();
					Singleton<Car>.instance.ResetCarZPosition();
					currentPeriod = 0;
				}
			}
		}
	}

	/// <summary>
	/// Menu and Retry return to Plain and rebuild the layout. Game starts at PlainAndZombies with
	/// escalation on.
	/// </summary>
	protected override void OnGameStateChanged (GameState newState, GameState previousState) {
		currentGameState = newState;
		if(newState == GameState.Menu || newState == GameState.Retry) {
			SetDificulty(ScenarioSection.Dificulty.Plain);
			checkingDificulty = false;
			HideAll();
			PlaceInitialSections();
			currentPeriod = 0;
		}
		else if(newState == GameState.Game) {
			SetDificulty(ScenarioSection.Dificulty.PlainAndZombies);
			checkingDificulty = true;
		}
	}
}

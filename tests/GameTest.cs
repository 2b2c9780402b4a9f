using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene: loads it, runs its commands and frames, and keeps what was printed.
/// </summary>
public abstract class GameTest : IDisposable {
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	protected Scene scene;

	protected GameTest() {
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
	}

	protected string Output {
		get { return output.ToString(); }
	}

	protected string Screen {
		get { return scene.ScreenLine(); }
	}

	protected GameState State {
		get { return GameStateManager.instance.GetCurrentGameState(); }
	}

	protected float CarZ {
		get { return scene.car.transform.localPosition.z; }
	}

	protected int Coins {
		get { return EconomyManager.instance.GetCurrentCurrencyAmount().amount; }
	}

	protected Score CurrentScore {
		get { return ScoreManager.instance.GetCurrentScore(); }
	}

	/// <summary>
	/// Loads the scene and waits until the main menu shows.
	/// </summary>
	protected void Start(string prefsFile = null) {
		scene = Scene.Load(prefsFile);
		Run("wait 2");
	}

	protected void Run(params string[] commands) {
		foreach (string command in commands) {
			scene.Run(command);
		}
	}

	protected void Until(Func<bool> done, float seconds = 60f) {
		for (int frame = 0; frame < seconds * 60f && !done(); frame++) {
			Host.Frame(1f / 60f);
		}
		Assert.True(done(), "not reached in " + seconds + " s");
	}

	protected void Play() {
		Run("press play");
		Until(() => State == GameState.Game, 1f);
	}

	/// <summary>
	/// Turns round and drives into the wrong-way obstacle.
	/// </summary>
	protected void Crash() {
		Play();
		Run("touch left", "wait 0.7", "release");
		Until(() => State == GameState.Dead);
	}

	/// <summary>
	/// Drives to the start of the next section, as if the car had covered the road in a frame.
	/// </summary>
	protected void PassSection() {
		Vector3 position = scene.car.transform.localPosition;
		position.z = ((int)(position.z / 80f) + 1) * 80f;
		scene.car.transform.localPosition = position;
		Host.Frame(1f / 60f);
	}

	protected T Component<T>(string objectName) {
		return scene.Find(objectName).GetComponent<T>();
	}

	protected static T Field<T>(object target, string name) {
		return (T)Scene.Field(target, name).GetValue(target);
	}

	protected IEnumerable<ScenarioSection> ActiveSections {
		get { return scene.scenario.sections.Where(s => s.gameObject.activeSelf); }
	}

	protected IEnumerable<Zombie> Zombies {
		get { return ActiveSections.SelectMany(s => Field<Zombie[]>(s, "zombies")); }
	}

	protected string RunAndRead(string command) {
		int from = Output.Length;
		Run(command);
		return Output.Substring(from);
	}

	protected int Count(string text) {
		return Output.Split(text).Length - 1;
	}
}

// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): clips, sources and the mixer.
// Nothing is heard; a source keeps its play position so isPlaying turns false when a clip ends.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine {
	public sealed class AudioClip : Object {
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public AudioMixerGroup outputAudioMixerGroup;
		bool playing;
		bool paused;
		float delay;
		float position;

		/// <summary>
		/// False while paused and once a clip that does not loop has played out.
		/// </summary>
		public bool isPlaying {
			get { return playing && !paused; }
		}

		/// <summary>
		/// Resumes a paused source and restarts a playing one.
		/// </summary>
		public void Play() {
			if (!(playing && paused)) {
				position = 0f;
				delay = 0f;
			}
			playing = true;
			paused = false;
		}

		public void PlayDelayed(float delay) {
			Play();
			position = 0f;
			this.delay = delay;
		}

		public void Stop() {
			playing = false;
			paused = false;
			position = 0f;
		}

		public void Pause() {
			paused = playing;
		}

		public void UnPause() {
			paused = false;
		}

		internal void Advance(float dt) {
			if (!isPlaying) {
				return;
			}
			if (delay > 0f) {
				delay -= dt;
				return;
			}
			position += dt * Mathf.Abs(pitch);
			if (clip == null || position >= clip.length) {
				if (loop && clip != null && clip.length > 0f) {
					position %= clip.length;
				} else {
					Stop();
				}
			}
		}
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();

		public AudioMixerSnapshot currentSnapshot { get; internal set; }

		public AudioMixer(string name, params string[] snapshotNames) {
			this.name = name;
			foreach (string snapshotName in snapshotNames) {
				snapshots[snapshotName] = new AudioMixerSnapshot { name = snapshotName, audioMixer = this };
			}
		}

		public AudioMixerSnapshot FindSnapshot(string name) {
			return snapshots.TryGetValue(name, out AudioMixerSnapshot snapshot) ? snapshot : null;
		}
	}

	public class AudioMixerSnapshot : Object {
		public AudioMixer audioMixer { get; internal set; }

		public void TransitionTo(float timeToReach) {
			audioMixer.currentSnapshot = this;
		}
	}

	public class AudioMixerGroup : Object {
		public AudioMixerGroup(string name) {
			this.name = name;
		}
	}
}

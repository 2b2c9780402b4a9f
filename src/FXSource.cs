/*
 * Plays a clip on the attached AudioSource, polls every quarter second until playback stops while
 * unpaused, then reports itself finished to the manager.
 */
using UnityEngine;
using System.Collections;

public class FXSource : MonoBehaviour {

	#region Inspector
	public FXManager manager;
	#endregion

	#region Properties
	public AudioSource source;
	#endregion
	
	#region Members
	private bool paused = false;
	
	void Awake() {
		source = GetComponent<AudioSource>();
	}
	#endregion
	
	#region Public
	public void PlayClip(AudioClip clip) {
		source.clip = clip;
		source.Play();
		
		StartCoroutine(CheckPlayStatus());
	}
	
	IEnumerator CheckPlayStatus() {
		// The paused flag keeps a paused source, which isn't playing, from being reported
		// finished; Stop clears it so polling ends.
		while (source.isPlaying || paused) {
			yield return new WaitForSeconds(0.25f);
		}
		
		manager.OnFXSourceFinished(this);
	}
	
	public void Stop() {
		source.Stop();
		paused = false;
	}
	
	public void Pause() {
		source.Pause();
		paused = true;
	}
	
	public void UnPause() {
		source.UnPause();
		paused = false;
	}
	
	void OnDestroy() {
		if (source) {
			source.Stop();
			StopAllCoroutines();
		}
	}
	#endregion
}

/*
 * Shows one of two sprites to match AudioManager's audio setting, refreshing on enable and after
 * each toggle.
 */
using UnityEngine;

public class UIAudio : MonoBehaviour {
	[SerializeField]
	private UISprite spAudioOn;
	[SerializeField]
	private UISprite spAudioOff;
	
	void OnEnable () {
		UpdateSprites ();
	}

	private void UpdateSprites() {
		bool audioEnabled = AudioManager.instance.IsAudioEnabled();
		spAudioOn.gameObject.SetActive (audioEnabled);
		spAudioOff.gameObject.SetActive (!audioEnabled);
	}

    public void AudioToggle()
    {
        bool audioEnabled = AudioManager.instance.IsAudioEnabled();
        // Flips the stored setting, then UpdateSprites reads it again so the sprites follow the
        // new state.
        AudioManager.instance.SetAudioEnable(!audioEnabled);
        UpdateSprites();
    }
}

/*
 * Holds the persisted sound on/off setting and applies it by moving the master mixer to its
 * "Default" or "Mute" snapshot over one second. SetAudioEnable saves the choice in PlayerPrefs,
 * switches the snapshot and raises OnAudioSettingsChanged, which MusicManager uses to stop or
 * restart its tracks.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class AudioManager : Singleton<AudioManager>
{
    public delegate void BoolCallback(bool enabled);
    public event BoolCallback OnAudioSettingsChanged;

    private const string PP_AUDIO_ENABLED = "audioEnabled";
    
    public MusicManager music;
    public FXManager FX;

    public AudioMixer master;

    private AudioMixerSnapshot defaultSnapshot;
    private AudioMixerSnapshot muteSnapshot;

    private void Awake()
    {
        // Snapshots are looked up in Awake so they are ready when Start reapplies the saved
        // setting.
        defaultSnapshot = master.FindSnapshot("Default");
        muteSnapshot = master.FindSnapshot("Mute");
    }

    private void Start()
    {
        SetAudioEnable(audioEnabled);
    }

    private bool audioEnabled {
        get
        {
            // A missing key defaults to 1, so audio starts enabled; any stored value other than 1
            // reads as muted.
            int enabled = PlayerPrefs.GetInt(PP_AUDIO_ENABLED, 1);
            return enabled == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(PP_AUDIO_ENABLED, (value == true) ? 1 : 0);
        }
    }

    public bool IsAudioEnabled()
    {
        return audioEnabled;
    }

    public void SetAudioEnable(bool enabled)
    {
        audioEnabled = enabled;

        if (enabled)
        {
            // A one-second fade rather than an instant cut; the event below fires at once, before
            // the fade ends.
            defaultSnapshot.TransitionTo(1f);
        }
        else
        {
            muteSnapshot.TransitionTo(1f);
        }

        if (OnAudioSettingsChanged != null)
            OnAudioSettingsChanged(enabled);
    }
}

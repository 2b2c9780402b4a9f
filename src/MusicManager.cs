/*
 * Switches among three music sources, menu, game and dead, to match the game state, and stops all
 * of them when audio is turned off. It listens to both GameStateManager and AudioManager and, on
 * either event, reads the current state and plays the matching track. In Pause the game track is
 * paused rather than stopped, while the other states stop the tracks they do not use.
 */
using UnityEngine;

public class MusicManager : GameStateListener
{
    [SerializeField]
    private AudioSource menu;
    [SerializeField]
    private AudioSource game;
    [SerializeField]
    private AudioSource dead;

    private void OnEnable()
    {
        base.OnEnable();
        Singleton<AudioManager>.instance.OnAudioSettingsChanged += OnAudioSettingsChanged;
        // Syncs the music with whatever state is current at enable time, before any change event
        // arrives, and resets the game pitch to 1.
        GameState state = Singleton<GameStateManager>.instance.GetCurrentGameState();
        UpdateMusicState(state);
        SetGameMusicPitch(1f);
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        if (Singleton<AudioManager>.instance)
            Singleton<AudioManager>.instance.OnAudioSettingsChanged -= OnAudioSettingsChanged;

    }

    private void OnAudioSettingsChanged(bool enabled)
    {
        if (enabled)
        {
            GameState state = Singleton<GameStateManager>.instance.GetCurrentGameState();
            // Turning audio back on restarts the track for the current state, because StopAll left
            // every source stopped.
            UpdateMusicState(state);
        }
        else
        {
            StopAll();
        }
    }

    public void SetGameMusicPitch(float pitch)
    {
        game.pitch = pitch;
    }

    private void StopAll()
    {
        menu.Stop();
        game.Stop();
        dead.Stop();
    }

    private void UpdateMusicState(GameState gameState)
    {
        // States without a case, such as Retry, leave all three sources as they are.
        switch(gameState)
        {
            case GameState.Menu:
                game.Stop();
                dead.Stop();
                menu.Play();
                break;
            case GameState.Game:
                menu.Stop();
                dead.Stop();
                if(game.isPlaying)
                    game.UnPause();
                else
                    game.Play();
                break;
            case GameState.Pause:
                menu.Stop();
                dead.Stop();
                game.Pause();
                break;
            case GameState.Dead:
                menu.Stop();
                game.Stop();
                // The dead track starts after a one-second delay.
                dead.PlayDelayed(1f);
                break;
        }
    }

    protected override void OnGameStateChanged(GameState newState, GameState previousState)
    {
        // Reads the state from the manager rather than newState; they match here because
        // SetGameState updates before raising the event.
        GameState state = Singleton<GameStateManager>.instance.GetCurrentGameState();
        UpdateMusicState(state);
    }
}

/*
 * Plays sound effects through a pool of FXSource objects, each a child GameObject with an
 * AudioSource routed to fxMixer. Awake maps every FX value except None to a list of clips from the
 * serialized fields and fills the pool with poolSize inactive sources. PlayFX picks a random clip
 * for the effect, moves a source from the inactive to the active list and starts it.
 * OnFXSourceFinished takes a source back, returning it to the inactive list or destroying it when
 * that list is already full.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class FXManager : MonoBehaviour
{
    [SerializeField]
    private AudioMixerGroup fxMixer;

    public enum FX
    {
        None = 0,
        EngineLoop = 1,
        EngineStart = 2,
        EngineStop = 3,
        BodyBreak = 4,
        CarExplosion = 5,
        Explosion = 6,
        ZombieDead = 7,
        ZombieAlert = 8,
        Drift = 9
    }

    [SerializeField]
    private AudioClip engineLoop;
    [SerializeField]
    private AudioClip engineStart;
    [SerializeField]
    private AudioClip engineStop;
    [SerializeField]
    private AudioClip drift;

    [SerializeField]
    private AudioClip[] bodyBreak;
    [SerializeField]
    private AudioClip carExplosion;
    
    [SerializeField]
    private AudioClip[] explosions;
    [SerializeField]
    private AudioClip[] zombieDead;
    [SerializeField]
    private AudioClip[] zombieAlert;
    

    /// <summary>
    /// Every FX except None has a key; effects like BodyBreak hold several clips, and one is picked
    /// at random per play.
    /// </summary>
    private Dictionary<FX, List<AudioClip>> clips;

    private List<FXSource> inactiveFXSources;
    private List<FXSource> activeFXSources;

    [SerializeField]
    private int poolSize = 10;
    
    private void Awake()
    {
        clips = new Dictionary<FX, List<AudioClip>>()
        {
            {FX.EngineLoop, new List<AudioClip>()},
            {FX.EngineStart,new List<AudioClip>()},
            {FX.EngineStop, new List<AudioClip>()},
            {FX.BodyBreak, new List<AudioClip>()},
            {FX.CarExplosion, new List<AudioClip>()},
            {FX.Explosion, new List<AudioClip>()},
            {FX.ZombieDead, new List<AudioClip>()},
            {FX.ZombieAlert, new List<AudioClip>()},
            {FX.Drift, new List<AudioClip>()}
        };

        // Single-clip effects add one entry, which is null if the field is left unassigned; array
        // fields add every element.
        clips[FX.EngineLoop].Add(engineLoop);
        clips[FX.EngineStart].Add(engineStart);
        clips[FX.EngineStop].Add(engineStop);
        clips[FX.BodyBreak].AddRange(bodyBreak);
        clips[FX.CarExplosion].Add(carExplosion);
        clips[FX.Explosion].AddRange(explosions);
        clips[FX.ZombieDead].AddRange(zombieDead);
        clips[FX.ZombieAlert].AddRange(zombieAlert);
        clips[FX.Drift].Add(drift);

        inactiveFXSources = new List<FXSource>();
        activeFXSources = new List<FXSource>();
        // Runs after both lists exist, since CreateFXSource adds to inactiveFXSources.
        SetInitialPopulation();
    }

    private void SetInitialPopulation()
    {
        for (int i = 0; i < poolSize; i++)
        {
            CreateFXSource();
        }
    }

    private void CreateFXSource()
    {
        FXSource newSource = InstantiateFXSource();
        inactiveFXSources.Add(newSource);
    }

    private void DestroyFXSource(FXSource fx)
    {
        Destroy(fx.gameObject);
    }

    private FXSource InstantiateFXSource()
    {
        GameObject fxGo = new GameObject();
        fxGo.AddComponent<AudioSource>();
        FXSource fx = fxGo.AddComponent<FXSource>();
        fx.manager = this;
        fx.source.outputAudioMixerGroup = fxMixer;
        // Sources start inactive and parented to this manager, so they stay hidden until PlayFX
        // activates one.
        fxGo.SetActive(false);
        fxGo.transform.SetParent(transform);
        fxGo.name = "FxSource";
        return fx;
    }

    public FXSource PlayFX(FX fxSound, bool loop = false)
    {
        AudioClip clip = GetClip(fxSound);
        // Returns null for FX.None, so callers have to handle a null FXSource.
        if (clip == null)
            return null;

        // An empty pool grows by one instead of failing, so more than poolSize effects can play at
        // once.
        if(inactiveFXSources.Count == 0)
            CreateFXSource();

        FXSource fxSource = inactiveFXSources[0];
        
        // Takes from the front of the list; returning the FXSource gives callers a handle, for
        // example to a looping engine sound.
        inactiveFXSources.RemoveAt(0);
        activeFXSources.Add(fxSource);

        fxSource.gameObject.SetActive(true);
        fxSource.source.loop = loop;
        fxSource.PlayClip(clip);
        return fxSource;
    }

    private AudioClip GetClip(FX fxSound)
    {
        if (fxSound == FX.None)
        {
            return null;
        }

        var c = clips[fxSound];

        // Integer Random.Range excludes the max, so index runs from 0 to Count - 1; an empty clip
        // list gives Count 0 and c[0] throws.
        var index = UnityEngine.Random.Range(0, c.Count);
        return c[index];
    }
    
    public void OnFXSourceFinished(FXSource fxSource)
    {
        activeFXSources.Remove(fxSource);

        //if the inactive pool is too large then destroy the GO else add to inactive pool
        if (inactiveFXSources.Count >= poolSize)
        {
            DestroyFXSource(fxSource);
        }
        else
        {
            inactiveFXSources.Add(fxSource);
            fxSource.gameObject.SetActive(false);
        }

    }
}

/*
 * Full-screen fade overlay driven by one UITweener: FadeIn shows the sprite and plays the tween in
 * reverse, while FadeOut plays it forward and hides the sprite when done. Each call replaces the
 * tween's finish handler and stores a one-shot callback. When the tween finishes, that callback
 * runs and then the matching static event is raised.
 */
using UnityEngine;

public class UITransitionFade : Singleton<UITransitionFade> {

    private UISprite sprite;

    private UITweener tween;

    public delegate void FadeCallback();

    public static event FadeCallback OnFadeIn;

    public static event FadeCallback OnFadeOut;

    private EventDelegate onFadeIn;

    private EventDelegate onFadeOut;

    private FadeCallback fadeInCallback;

    private FadeCallback fadeOutCallback;

    void Awake() {
        sprite = GetComponent<UISprite>();
        tween = GetComponent<UITweener>();
        // These strings must match the handler method names, because EventDelegate finds the
        // methods by name.
        onFadeIn = new EventDelegate(this, "OnFadeInFinished");
        onFadeOut = new EventDelegate(this, "OnFadeOutFinished");
        gameObject.SetActive(true);
    }

    public void FadeIn(FadeCallback function = null, bool ignoreTimeScale = false)
    {
        fadeInCallback = function;
        sprite.enabled = true;
        tween.ignoreTimeScale = ignoreTimeScale;
        // Clearing first means only the handler for the latest fade runs, so if FadeOut starts
        // before a FadeIn finishes, the stored FadeIn callback does not run.
        tween.onFinished.Clear();
        tween.onFinished.Add(onFadeIn);
        tween.PlayReverse();
    }

    public void FadeOut(FadeCallback function = null, bool ignoreTimeScale = false)
    {
        fadeOutCallback = function;
        tween.ignoreTimeScale = ignoreTimeScale;
        tween.onFinished.Clear();
        tween.onFinished.Add(onFadeOut);
        tween.PlayForward();
    }

    private void OnFadeInFinished()
    {
        if (fadeInCallback != null)
        {
            fadeInCallback();
            // Cleared after running, so each callback fires only once.
            fadeInCallback = null;
        }
        if (OnFadeIn != null)
        {
            OnFadeIn();
        }        
    }

    private void OnFadeOutFinished()
    {
        sprite.enabled = false;
        if (fadeOutCallback != null)
        {
            fadeOutCallback();
            fadeOutCallback = null;
        }
        if (OnFadeOut != null)
        {
            OnFadeOut();
        }
    }

}

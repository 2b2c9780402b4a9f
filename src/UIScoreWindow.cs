/*
 * Fills the end-of-run score window with the current distance, zombies and total, plus a boost
 * on/off sprite, read one frame after the window is enabled.
 */
using UnityEngine;
using System.Collections;

public class UIScoreWindow : MonoBehaviour {

    [SerializeField]
    private UILabel lbDistance;

    [SerializeField]
    private UILabel lbZombies;

    [SerializeField]
    private UISprite spBoostOn;

    [SerializeField]
    private UISprite spBoostOff;

    [SerializeField]
    private UILabel lbTotalScore;

	void OnEnable () {
        StartCoroutine(OnEnableCoroutine());
    }

    IEnumerator OnEnableCoroutine()
    {
        // Waiting a frame picks up score changes made later in the frame in which the window was
        // enabled.
        yield return null;
        UpdateData();
    }

    private void UpdateData() {
        Score score = ScoreManager.instance.GetCurrentScore();

        lbDistance.text = score.distance.ToString();
        lbZombies.text = score.zombies.ToString();
        bool boostEnabled = BoostManager.instance.BoostEnabled();
        spBoostOn.enabled = boostEnabled;
        spBoostOff.enabled = !boostEnabled;
        lbTotalScore.text = score.total.ToString();
    }


}

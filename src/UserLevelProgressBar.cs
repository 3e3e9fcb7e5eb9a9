/*
 * Fills a progress bar with the player's position between lastXp and nextXP, redrawing on XP,
 * LastXP or NextXP updates. It subscribes once and draws at once, and it unsubscribes on destroy
 * only if it subscribed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserLevelProgressBar : IInitComponent 
{
    public ProgressBarBase prgressBar;

    private bool initialized;
    protected override void InitComponent()
    {
        if (!initialized)
        {
            UserInfo.XP.Updated += UpdateComponent;
            UserInfo.LastXP.Updated += UpdateComponent;
            UserInfo.NextXP.Updated += UpdateComponent;
            initialized = true;

            UpdateComponent();
        }

    }

    private void OnDestroy()
    {
        if (initialized)
        {
            UserInfo.XP.Updated -= UpdateComponent;
            UserInfo.LastXP.Updated -= UpdateComponent;
            UserInfo.NextXP.Updated -= UpdateComponent;
        }
    }

    private void UpdateComponent()
    {
        // For lastXp 100, nextXP 300 and xp 150 this gives 50 / 200 = 0.25; Clamp01 keeps results
        // within 0 to 1. No progress is an empty bar, also before any update, when 0 / 0 is NaN.
        prgressBar.fillAmount = UserInfo.xp == UserInfo.lastXp ? 0 : Mathf.Clamp01((float)(UserInfo.xp - UserInfo.lastXp) /
                                              (float)(UserInfo.nextXP - UserInfo.lastXp));
    }

    protected override void ValidateEditor()
    {
        
    }
}

/*
 * Opens the achievement or leaderboard screen through SocialManager when tapped, chosen by
 * ButtonType; any other SocialType does nothing beyond the base handler.
 */
using UnityEngine;

public class SocialButton : SimpleButton
{
    public SocialType ButtonType;

    public override void HandleTouchHit()
    {
        base.HandleTouchHit ();
        
        if (ButtonType == SocialType.Achievement)
        {
            SocialManager.Instance.ShowAchievementUI();
        }
        else if (ButtonType == SocialType.Leaderboard)
        {
            SocialManager.Instance.ShowLeaderboardUI();
        }
    }
}

using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The game's wrapper of the Social API (Game Center). The first use signs the local user in and
/// keeps the achievement descriptions for the achievement popup.
/// </summary>
public class SocialManager
{
    private static SocialManager mInstance;

    private IAchievementDescription[] mDescriptions = new IAchievementDescription[0];

    public static SocialManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SocialManager();
            }
            return mInstance;
        }
    }

    private SocialManager()
    {
        Social.localUser.Authenticate(HandleAuthenticated);
    }

    private void HandleAuthenticated(bool success)
    {
        if (success)
        {
            Social.LoadAchievementDescriptions(HandleDescriptionsLoaded);
        }
    }

    private void HandleDescriptionsLoaded(IAchievementDescription[] descriptions)
    {
        mDescriptions = descriptions;
    }

    /// <summary>
    /// Reports the achievement complete and returns its description, or null when nobody is signed
    /// in or the id is unknown.
    /// </summary>
    public IAchievementDescription ReportAchievementProgressGetDescription(string achievementID)
    {
        if (!Social.localUser.authenticated)
        {
            return null;
        }

        Social.ReportProgress(achievementID, 100.0, HandleReported);

        foreach (IAchievementDescription description in mDescriptions)
        {
            if (description.id == achievementID)
            {
                return description;
            }
        }
        return null;
    }

    public void ReportLeaderboardProgress(string leaderboardID, long score)
    {
        Social.ReportScore(score, leaderboardID, HandleReported);
    }

    public void ShowAchievementUI()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    private void HandleReported(bool success)
    {
        if (!success)
        {
            Debug.Log("Game Center report failed.");
        }
    }
}

/*
 * Opens the Google Play Games leaderboard or achievements screen when released; the option field
 * chooses which one.
 */
using UnityEngine;
using GooglePlayGames;

public enum GooglePlayOption { Leaderboard, Achievements }

public class GooglePlaySelectionButton : UIButton
{
    public GooglePlayOption option;

    public override void OnTouchDown()
    {
        base.OnTouchDown();
    }

    public override void OnTouchCancel()
    {
        base.OnTouchCancel();
    }

    public override void OnTouchUp()
    {
        base.OnTouchUp();
        switch (option)
        {
            // The cast needs Social.Active to be a PlayGamesPlatform; with any other active
            // platform it throws InvalidCastException.
            case GooglePlayOption.Leaderboard:
                ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
                break;
            case GooglePlayOption.Achievements:
                ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
                break;
        }
    }
}

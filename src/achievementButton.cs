/*
 * Button handler that opens the achievements screen through the shared Google Play manager
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class achievementButton : MonoBehaviour
{

    public void ShowUI()
    {

        GooglePlayServiceManager.Instance.ShowAchievementUI();
    }
}

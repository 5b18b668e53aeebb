/*
 * Wraps Google Play Games sign-in, achievement reporting and the achievement and leaderboard
 * screens behind one component that is found or created on first use. Awake configures the Play
 * Games client with saved games enabled and activates it as the Social platform, so every later
 * Social call here goes through Google Play. The two Complete methods report an achievement at 100
 * percent and, on success, store a PlayerPrefs flag that Jumping99 checks before reporting again.
 * When the user is not signed in, the UI and first-start methods start a login instead of acting,
 * so the caller must trigger them again afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

//싱글톤 형태의 구글 플레이 클래스 입니다.
public class GooglePlayServiceManager : MonoBehaviour
{

    private static GooglePlayServiceManager instance;
    /// <summary>
    /// Searches the scene for an existing manager before creating one, then caches it so every
    /// caller shares the same component.
    /// </summary>
    public static GooglePlayServiceManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GooglePlayServiceManager>();
                if (instance == null)
                {
                    instance = new GameObject("Google Play Service").AddComponent<GooglePlayServiceManager>();
                }
            }
            return instance;
        }
    }

    private void Awake()
    {
        //PlayGamesPlatform를 활성화 합니다.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
      .Builder()
      .EnableSavedGames()
      .Build();

        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = false;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// 구글 플레이에 로그인합니다.
    /// </summary>
    public void Login()
    {
        if (isAuthenticated)
        {
            return;
        }
        else
        {
            // Only failure is logged; success needs no handling because isAuthenticated reads the
            // local user's state live.
            Social.localUser.Authenticate(((bool sucess) =>
            {
                if (!sucess)
                {
                    Debug.Log("로그인 실패!");
                }
            }));
        }
    }

    public bool isAuthenticated
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }

    public void CompleteFirstStart()
    {
        if(!isAuthenticated)
        {
            Login();
        }

        else
        Social.ReportProgress(GPGSIds.achievement_first_start, 100.0f, (bool success) =>
        {
            if(!isAuthenticated)
            { Login(); }

            else if (success)
            {

                // The flag stops Jumping99.Start from reporting this achievement again on later
                // launches.
                PlayerPrefs.SetInt("First", 1);
                ShowAchievementUI();
                
            }
            else if (!success)
            {

                Debug.Log("Report Fail!");
            }
        });
    }

    public void CompleteFever()
    {
        Social.ReportProgress(GPGSIds.achievement_fever, 100.0f, (bool success) =>
        {
            if (success)
            {

                PlayerPrefs.SetInt("Fever", 1);
                ShowAchievementUI();
            
            }
            else if (!success)
            {

                Debug.Log("Report Fail!");
            }
        });
    }

    /// <summary>
    /// 업적 UI에 보여줍니다.
    /// </summary>
    public void ShowAchievementUI()
    {
        if (!isAuthenticated)
        {
            Login();
            return;
        }
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// LeaderBoard UI에 보여줍니다.
    /// </summary>
    public void ShowLeaderboardUI()
    {
        if (!isAuthenticated)
        {
            Login();
            return;
        }
        Social.ShowLeaderboardUI();
    }

}

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;    // UI Text 사용을 위함.

public class UnityAdsManager : MonoBehaviour
{

    string android_game_id = "YOUR_ANDROID_GAME_ID"; //게임 ID
    string ios_game_id = "YOUR_IOS_GAME_ID"; //iOS ID

    //광고 종류 ID : rewardedVideo, video, bannar

    string rewarded_video_id = "rewardedVideo"; // 보상형 비디오 ID

    void Start()
    {
        Initialize();
    }

    // Use this for initialization
    void Initialize()
    {
        Advertisement.Initialize(android_game_id); // 광고 초기화
    }

    // 보상형 광고시청 기능 (Unity)
    public void ShowRewardedAd() // 광고종류는 보상받기로 (보상여부/광고시간 유니티에서 설정 바꿔도 적용 안됨)
    {
        // If the ad isn't ready, the tap does nothing and no result callback runs.
        if (Advertisement.IsReady(rewarded_video_id))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult }; // ShowOptions의 ShowResult의 결과를 가져옴
            Advertisement.Show(rewarded_video_id, options); // 광고 노출          
        }

    }

    // 광고 시청에 따라 결과를 다르게 분기하는 함수 (Unity)
    private void HandleShowResult(ShowResult result)
    {
        // Only a finished ad grants lives and re-enables restart. A skipped or failed ad leaves
        // Life unchanged.
        switch (result) // 광고 결과 3개에 따른 분기
        {
            case ShowResult.Finished: // 광고 시청에 성공한 경우
                Debug.Log("별다른 문제 없이 광고 시청을 완료했습니다."); // 콘솔에 출력
                Jumping99.restartButton.enabled = true; // 게임 버튼 활성화
                // Life.Update lowers this to numOfHearts if fewer hearts are set.
                Jumping99.Life = 3; //어떠한 방식으로 목숨 제한
                Debug.Log("광고 보상 Life : " + Jumping99.Life);
                break; // 스위치문 나가기
            case ShowResult.Skipped: // 광고가 스킵된 경우 (보상형에만 해당)
                Debug.Log("광고 시청 중간에 광고가 스킵되었습니다.");
                break;
            case ShowResult.Failed: // 광고 시청에 실패한 경우 (ex: 인터넷 연결 불안정)
                Debug.LogError("광고 시청에 실패했습니다.");
                break;
        }

    }
}

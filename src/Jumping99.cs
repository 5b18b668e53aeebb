/*
 * Runs a one-button flappy game on the bird object: taps reset vertical velocity and push up,
 * Update spawns pipes every two seconds into a three-slot ring and scrolls them left, and trigger
 * hits either score or end the run. Passing through a pipe's trigger adds a point, each score that
 * is a multiple of ten starts a ten-second fever that speeds the pipes and then adds six bonus
 * points, and touching anything else or the floor calls GameOver once. The static Life and
 * restartButton are shared with Life and UnityAdsManager, which clamp Life to the heart count and
 * refill it after a rewarded ad. Restart reloads the scene to reset the instance state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Jumping99 : MonoBehaviour
{
    Rigidbody2D Rb;
    public GameObject Floor;
    public GameObject Pipe;
    public GameObject BirdDying;
    public GameObject Quit;
    public GameObject adButton;
    int Points = 0, NextPipe = 0, BestScore, CurrentScore;
    public static int Life = 0;
    public static Button restartButton;
    bool Stop = false, Fever = false;
    float NextTime;
    public AudioSource BirdSound_1, BirdSound_2, BirdSound_3 ,BirdSound_4, FeverSound, FeverBonus;
    GameObject[] pipe = new GameObject[3];
    public Text Score;
    UnityAdsManager theAd;

    void Awake()
    {
        Application.targetFrameRate = 60;
        GooglePlayServiceManager.Instance.Login();
    }

    void Start()
    {
        // Height is twice the width, so a 1080-pixel-wide screen is requested at 1080 by 2160 in
        // full screen.
        Screen.SetResolution(Screen.width, Screen.width * 18 / 9, true);
        if (GooglePlayServiceManager.Instance.isAuthenticated && !PlayerPrefs.HasKey("First"))
        {
            GooglePlayServiceManager.Instance.CompleteFirstStart();

        }

        theAd = FindObjectOfType<UnityAdsManager>();
        restartButton = Quit.transform.Find("restartButton").GetComponent<Button>();
        Rb = GetComponent<Rigidbody2D>();
        Rb.AddForce(Vector3.up * 270);
        BirdSound_1.Play();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) // 기기 뒤로가기 눌렀을 경우
        {
            Application.Quit();
        }
        // The ceiling depends on the bird's scale: 4.6670 for the normal 0.25 scale and 4.60043
        // once it is switched to 0.3 after reaching 99.
        if (transform.position.y > 4.6670f && Rb.transform.localScale == new Vector3(0.25f, 0.25f, Rb.transform.localScale.z)) //상단 벽에 박는 것을 제한
        {
            transform.position = new Vector3(-2, 4.6670f, 0);
        }

        else if (transform.position.y > 4.60043f && Rb.transform.localScale == new Vector3(0.3f, 0.3f, Rb.transform.localScale.z)) //상단 벽에 박는 것을 제한 2
        {
            transform.position = new Vector3(-2, 4.60043f, 0);
        }

        // On the floor the body stops simulating so gravity no longer pulls it down; the Stop
        // check keeps GameOver to one call.
        if (transform.position.y < -2.55) //바닥에 박는 것을 제한
        {


             
                transform.position = new Vector3(transform.position.x, -2.55f, 0);
                Rb.simulated = false;
                if (Stop == false)
                    GameOver();
            

        }


        if (Rb.velocity.y > 0) // 새 각도
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(transform.rotation.z, 30, Rb.velocity.y / 8));

        else
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(transform.rotation.z, -90, -Rb.velocity.y / 8));


        // Shows the ad button only while no life is left; with a life the ad button is hidden and
        // the restart button becomes usable again.
        if(Life >= 1) { restartButton.enabled = true; adButton.SetActive(false); }
        else if (Life <= 0) { adButton.SetActive(true); }

        if (Stop == true)
            return;

        if ((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)) //새 점프 제한, 점프하는 거에만 영향
        {
            Rb.velocity = new Vector3(0, 0, 0);
            Rb.AddForce(Vector3.up * 270);
            BirdSound_1.Play();
        }

        if (Time.time > NextTime) //파이프 3개 주기로 생성
        {
            NextTime = Time.time + 2;
            // Pipes appear at x 4 with a random gap height between -1 and 3.2; the slot then
            // advances and wraps to 0 after 2.
            pipe[NextPipe] = Instantiate(Pipe, new Vector3(4f, Random.Range(-1f, 3.2f), 0), Quaternion.identity);
            NextPipe++;

            if (NextPipe == 3) //파이프 배열
                NextPipe = 0;
        }
        if (pipe[0]) //파이프 이동
        {
            // At 0.035 units a frame and 60 frames a second, a pipe covers the 8 units to x -4 in
            // about 229 frames, roughly 3.8 seconds, before its slot is reused six seconds after
            // spawning.
            pipe[0].transform.Translate(-0.035f, 0, 0);
            if (pipe[0].transform.position.x < -4) //파이프 삭제 조건
                Destroy(pipe[0]);
        }

        if (pipe[1]) //파이프 이동
        {
            pipe[1].transform.Translate(-0.035f, 0, 0);
            if (pipe[1].transform.position.x < -4) //파이프 삭제 조건
                Destroy(pipe[1]);
        }

        if (pipe[2]) //파이프 이동
        {
            pipe[2].transform.Translate(-0.035f, 0, 0);
            if (pipe[2].transform.position.x < -4) //파이프 삭제 조건
                Destroy(pipe[2]);
        }

        if (Fever == true)
        {
            if (pipe[0]) //파이프 이동
            {
                pipe[0].transform.Translate(-0.04f, 0, 0);
                if (pipe[0].transform.position.x < -4) //파이프 삭제 조건
                    Destroy(pipe[0]);
            }

            if (pipe[1]) //파이프 이동
            {
                pipe[1].transform.Translate(-0.04f, 0, 0);
                if (pipe[1].transform.position.x < -4) //파이프 삭제 조건
                    Destroy(pipe[1]);
            }

            if (pipe[2]) //파이프 이동
            {
                pipe[2].transform.Translate(-0.04f, 0, 0);
                if (pipe[2].transform.position.x < -4) //파이프 삭제 조건
                    Destroy(pipe[2]);
            }
        }

        // Once the current or stored best score reaches 99 the bird is set to scale 0.3, which
        // selects the second ceiling above.
        if (CurrentScore >= 99 || PlayerPrefs.GetInt("BestScore") >= 99) //새 축소
        {
            if (Rb.transform.localScale != new Vector3(0.3f, 0.3f, Rb.transform.localScale.z))
            {
                Rb.transform.localScale = new Vector3(0.3f, 0.3f, Rb.transform.localScale.z);

            }
        }

        
        // Reached only while running, so Life is kept at least 1 during play; GameOver then
        // decrements it.
        if (Life <= 0)
        {
            Life = 1;
        }

       

    }

    private void OnTriggerEnter2D(Collider2D coll) //새 충돌 판정 
    {
        if (coll.gameObject.name == "Pipe(Clone)")
        {

            // The score lives in Points and Score.text; CurrentScore is parsed back from the text.
            Score.text = (++Points).ToString(); //파이프와 충돌했다면 스코어+
            BirdSound_2.Play();
            CurrentScore = int.Parse(Score.text); //현재 점수 불러오기

            // Both tests together mean multiples of 10, so scores of 10, 20, 30 and so on each
            // start a fever.
            if (CurrentScore % 2 == 0 && CurrentScore % 5 == 0)
            {
                FeverSound.Play();
                Fever = true;
                StartCoroutine(FeverCancel());
                if (!PlayerPrefs.HasKey("Fever"))
                { GooglePlayServiceManager.Instance.CompleteFever(); //어느시점이든 들어감
                }


            }

        }

        else if (Stop == false)
        {

            GameOver();

            Rb.velocity = new Vector3(0, 0, 0);
            BirdSound_4.Play();
            Debug.Log("시발 이 구간 뭐야");
        }
    }

    void GameOver()
    {
        Debug.Log("게임 오버!");
        restartButton.enabled = false;
        if (Stop == false)
            BirdSound_3.Play();
        Stop = true;
        Life--;
       
        Debug.Log("게임 오버 Life : " + Life);
       
        Floor.GetComponent<Animator>().enabled = false;
        BirdDying.SetActive(true);
        Score.gameObject.SetActive(false);
        if (PlayerPrefs.GetInt("BestScore", 0) < int.Parse(Score.text))    //플레이어의 프리팹에서 베스트스코어를 가져온다. 만약 베스트스코어가 점수의스코어보다 작다면? 'Score.text) 
        {
            PlayerPrefs.SetInt("BestScore", int.Parse(Score.text));   //플레이어 프리탭에서 베스트스코어를 가져오는데 점수스코어 텍스트로남겨준다. 


        }
        Quit.SetActive(true); // 끝나는 페이지

        Quit.transform.Find("ScoreScreen").GetComponent<Text>().text = Score.text;
        Quit.transform.Find("BestScreen").GetComponent<Text>().text = PlayerPrefs.GetInt("BestScore").ToString();

    }

    public void Restart()
    {
       
        // Reloading the active scene rebuilds this component with fresh instance fields, while the
        // static Life keeps its value.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    IEnumerator FeverCancel() //보너스 점수,스택 제한
    {

        // After ten seconds the fever ends and six points are added to Points and shown, even if
        // the run has since ended; only the sound is skipped then.
        yield return new WaitForSeconds(10);
        Fever = false;
        if (Stop == false)
        FeverBonus.Play();
        Score.text = (Points += 6).ToString();
    }
}

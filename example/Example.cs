/*
 * Runs the game's scripts as a console program. Load registers Build as the builder of scene 0 and
 * loads it, so each load destroys the old objects, and Build makes new ones and points the static
 * fields at them. Main reads one command a line. Run turns each command into input for the coming
 * frame, a count of frames or a button click, and Status prints the state that results. The engine
 * moves bodies but never collides them, so Frames plays physics' part by sending the bird a
 * trigger when a pipe passes it.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Does the engine's part: builds the scene, runs the frames, and passes on taps, triggers and clicks.
public static class Example
{
    /// <summary>
    /// Build sets these anew on every load, so a reference taken before a reload points at a
    /// destroyed object.
    /// </summary>
    public static Jumping99 bird;
    public static Life hearts;
    public static Button restartButton, adButton, achievementButton;

    static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Load();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line) ? Status() : "commands: tap, wait S, ad [Skipped|Failed], restart, achievements, leaderboard, back");
        }
    }

    public static void Load()
    {
        SceneManager.builders[0] = Build;
        SceneManager.LoadScene(0);
    }

    // The scene holds what the scripts look up; the art is blank.
    static void Build()
    {
        var go = new GameObject("Bird");
        go.transform.position = new Vector3(-2, 0, 0);
        go.transform.localScale = new Vector3(0.25f, 0.25f, 1);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>();
        // Jumping99's Awake runs within this call, before any field below is set; its Start waits
        // for the first frame, after Build has finished.
        bird = go.AddComponent<Jumping99>();
        // Each public AudioSource field of Jumping99 gets a source on its own object, whatever the
        // field is named.
        foreach (var field in typeof(Jumping99).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
        {
            field.SetValue(bird, new GameObject(field.Name).AddComponent<AudioSource>());
        }
        bird.Floor = new GameObject("Floor");
        bird.Floor.AddComponent<Animator>();
        bird.BirdDying = new GameObject("BirdDying");
        bird.BirdDying.SetActive(false);
        bird.Score = new GameObject("Score").AddComponent<Text>();
        bird.Score.text = "0";

        bird.Quit = new GameObject("Quit");
        restartButton = Child(bird.Quit, "restartButton").AddComponent<Button>();
        restartButton.onClick = bird.Restart;
        Child(bird.Quit, "ScoreScreen").AddComponent<Text>();
        Child(bird.Quit, "BestScreen").AddComponent<Text>();
        // While Quit is hidden, Click ignores the restart button under it, since activeInHierarchy
        // also looks at the parent.
        bird.Quit.SetActive(false);

        bird.adButton = new GameObject("adButton");
        bird.adButton.SetActive(false);
        adButton = bird.adButton.AddComponent<Button>();
        adButton.onClick = new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>().ShowRewardedAd;

        // The prefab that Jumping99 copies; only its copies are in play.
        bird.Pipe = new GameObject("Pipe");
        bird.Pipe.AddComponent<Collider2D>();
        Child(bird.Pipe, "Top").AddComponent<Collider2D>();
        Child(bird.Pipe, "Bottom").AddComponent<Collider2D>();

        hearts = new GameObject("Hearts").AddComponent<Life>();
        hearts.numOfHearts = 3;
        hearts.hearts = Enumerable.Range(1, 3).Select(k => Child(hearts.gameObject, "Heart" + k).AddComponent<Image>()).ToArray();
        // These must be distinct sprites, because Status tells a full heart from an empty one only
        // by which of the two an image holds.
        hearts.fullHeart = new Sprite();
        hearts.emptyHeart = new Sprite();

        var achievements = new GameObject("achievementButton");
        achievementButton = achievements.AddComponent<Button>();
        achievementButton.onClick = achievements.AddComponent<achievementButton>().ShowUI;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // Runs one command; false when it is not one.
    public static bool Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap":
                Input.mouseDown = true;
                Frames(1);
                return true;
            // Seconds become frames at 60 a second, rounded: wait 0.02 is 1.2 frames, so one; wait
            // 3 is 180. A negative time runs no frame yet still counts as a command.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Frames((int)Math.Round(seconds * 60));
                return true;
            // The result is parsed straight into Advertisement.nextResult, with Finished when no
            // word follows. The parse is case-sensitive, and a word that fails leaves Failed, the
            // enum's default, in nextResult while the line is refused.
            case "ad" when Enum.TryParse(words.ElementAtOrDefault(1) ?? "Finished", out Advertisement.nextResult):
                Click(adButton);
                return true;
            case "restart":
                Click(restartButton);
                return true;
            case "achievements":
                Click(achievementButton);
                return true;
            case "leaderboard":
                GooglePlayServiceManager.Instance.ShowLeaderboardUI();
                return true;
            case "back":
                Input.keyDown = KeyCode.Escape;
                Frames(1);
                return true;
        }
        return false;
    }

    static void Click(Button button)
    {
        // A hidden or disabled button takes no click, yet Run still reports the command as done.
        if (button.gameObject.activeInHierarchy && button.enabled)
        {
            button.onClick();
        }
    }

    /// <summary>
    /// Matches only active clones, which are named with (Clone), so the prefab and the Top and
    /// Bottom children are left out. The order is the engine's creation order, oldest first.
    /// </summary>
    public static Transform[] Pipes() =>
        Object.FindObjectsOfType<Collider2D>().Where(c => c.gameObject.name == "Pipe(Clone)").Select(c => c.transform).ToArray();

    // Runs frames, each followed by physics' part: a pipe that has just passed the bird sends it a trigger,
    // from the gap when the bird is within 1 of the pipe's height, else from the top or bottom.
    static void Frames(int count)
    {
        for (int f = 0; f < count; f++)
        {
            var before = Pipes().ToDictionary(p => p, p => p.position.x);
            Engine.Frame();
            var at = bird.transform.position;
            // A pipe counts once, in the frame its x moves from at or right of the bird to left of
            // it.
            foreach (var pipe in Pipes().Where(p => before.ContainsKey(p) && before[p] >= at.x && p.position.x < at.x))
            {
                float dy = at.y - pipe.position.y;
                // Example: bird y 0.5 and pipe y -0.2 give dy 0.7, which picks the pipe's own
                // collider; bird y 2 gives 2.2, the Top child; dy -1.5 gives Bottom.
                var hit = Math.Abs(dy) <= 1 ? pipe : pipe.Find(dy > 0 ? "Top" : "Bottom");
                bird.gameObject.SendMessage("OnTriggerEnter2D", hit.GetComponent<Collider2D>());
            }
        }
    }

    public static string Status()
    {
        var quit = bird.Quit.transform;
        var lives = hearts.hearts.Select(h => !h.enabled ? "hidden" : h.sprite == hearts.fullHeart ? "full" : "empty");
        return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} y={1:0.00} score={2} life={3} hearts={4} gameover={5} ad={6} restart={7}",
            Time.time, bird.transform.position.y, bird.Score.text, Jumping99.Life, string.Join(",", lives),
            bird.Quit.activeSelf ? quit.Find("ScoreScreen").GetComponent<Text>().text + " best " + quit.Find("BestScreen").GetComponent<Text>().text : "no",
            bird.adButton.activeSelf ? "shown" : "hidden", restartButton.enabled ? "enabled" : "disabled");
    }
}

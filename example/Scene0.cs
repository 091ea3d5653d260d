// Scene 0 as Unity would load it: the objects that the scripts find by name or hold in public fields,
// wired as the inspector would. Art is the blank placeholders in src/Resources.
using UnityEngine;
using UnityEngine.UI;

public static class Scene0
{
    public static void Build()
    {
        // Home and Controller share this one star sprite; Load gives null when the file is
        // missing.
        Sprite star = Resources.Load<Sprite>("star");

        // Camera.main is the first enabled camera among active objects in creation order, so this
        // camera, made first, is the main one.
        GameObject camera = Make("Main Camera", null);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<DragCam>();
        GameObject music = Make("BGSounds", null);
        music.AddComponent<AudioSource>();
        music.AddComponent<BGSound>();
        // The four sound objects get the same two components; only their names tell them apart.
        foreach (string sounds in new[] { "ClickSounds", "ObjectHitSounds", "LevelCompleteSounds", "GameOverSounds" })
        {
            GameObject source = Make(sounds, null);
            source.AddComponent<AudioSource>();
            source.AddComponent<ClickSound>();
        }

        // Build runs while the scene manager is loading, so no Awake or OnEnable fires until the
        // whole tree is made; the public fields set below are therefore in place before any script
        // runs.
        Home home = Make("Home", null).AddComponent<Home>();
        home.star = star;
        home.HomeMain = Make("HomeMain", null);
        home.HomeScreen = Make("HomeScreen", home.HomeMain);
        for (int i = 1; i <= 5; i++)
        {
            Make("Title" + i, home.HomeScreen).AddComponent<Animation>();
        }
        Make("playButton", home.HomeScreen).AddComponent<Animation>();
        home.SoundOn = Make("SoundOn", home.HomeMain);
        home.SoundOff = Make("SoundOff", home.HomeMain);
        GameObject cloud = Make("Cloud", home.HomeMain);
        cloud.transform.position = new Vector3(3, 2, 0);
        MoveAround orbit = cloud.AddComponent<MoveAround>();
        orbit.speed = 0.5f;
        orbit.height = 1;
        home.LevelSelect = Make("LevelSelect", home.HomeMain, false);
        GameObject container = Make("Container", home.LevelSelect);
        // Ten rows of ten level buttons, each named by number from 1, so level 13 is
        // Container/2/3.
        for (int i = 1; i <= 10; i++)
        {
            GameObject row = Make("" + i, container);
            for (int j = 1; j <= 10; j++)
            {
                GameObject button = Make("" + j, row);
                foreach (string part in new[] { "lock", "star1", "star2", "star3" })
                {
                    Make(part, button).AddComponent<Image>();
                }
            }
        }
        home.ExitScreen = Make("ExitScreen", home.HomeMain, false);

        // GameScreen starts inactive, so its Controller wakes only once the screen is shown.
        GameObject screen = home.GameScreen = Make("GameScreen", null, false);
        GameObject background = Make("mainBG", screen);
        SpriteRenderer mainBG = background.AddComponent<SpriteRenderer>();
        mainBG.sprite = Resources.Load<Sprite>("bg/level1");
        background.AddComponent<MultiResolution>().Xside = true;
        GameObject hidden = Make("HiddenObject", screen), bar = Make("Bar", screen);
        GameObject[] obj = new GameObject[10], UIobj = new GameObject[10];
        // The slots sit 2 units apart along y -4.4, from x -4 for Slot1 to x 14 for Slot10.
        for (int i = 0; i < 10; i++)
        {
            obj[i] = Make("Object" + (i + 1), hidden);
            obj[i].AddComponent<SpriteRenderer>();
            obj[i].AddComponent<Animation>();
            UIobj[i] = Make("Slot" + (i + 1), bar);
            UIobj[i].transform.position = new Vector3(-4 + 2 * i, -4.4f, 0);
            UIobj[i].AddComponent<Image>();
        }
        Make("LevelNo", screen).AddComponent<Text>();
        Make("Text", Make("Clock", screen)).AddComponent<Text>();
        Make("HintTimer", screen).AddComponent<Image>();
        GameObject countDown = Make("CountDown", screen, false);
        Make("Count", countDown).AddComponent<Text>();
        GameObject levelCompleted = Make("LevelCompleted", screen, false);
        // Both result screens get a box with Timer, Score and BestScore, so a lookup such as
        // box/Score finds whichever one is active, or the LevelCompleted one if both are.
        Box(levelCompleted, "Timer", "Score", "BestScore", "LevelNo");
        GameObject[] stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Make("Star" + (i + 1), levelCompleted);
            stars[i].AddComponent<Image>();
            // Each star's Animator starts off; the tests read its enabled flag to see which stars
            // were awarded.
            stars[i].AddComponent<Animator>().enabled = false;
        }
        GameObject gameOver = Make("GameOverScreen", screen, false);
        Box(gameOver, "Timer", "Score", "BestScore");

        Controller controller = screen.AddComponent<Controller>();
        controller.LevelCompleted = levelCompleted;
        controller.GameOverScreen = gameOver;
        controller.PauseScreen = Make("PauseScreen", screen, false);
        controller.AdPopUpScreen = Make("AdPopUpScreen", screen, false);
        controller.NotLoaded = Make("NotLoaded", screen, false);
        controller.CountDownScreen = countDown;
        controller.BlackScreen = Make("BlackScreen", screen, false);
        controller.mainBG = mainBG;
        controller.obj = obj;
        controller.UIobj = UIobj;
        controller.Star = stars;
        controller.StarSprite = star;
    }

    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        // A null parent leaves the object at the root, where a scene load destroys it unless it is
        // kept.
        gameObject.transform.parent = parent?.transform;
        // SetActive runs the life-cycle refresh, which does nothing here because the scene is
        // still loading.
        gameObject.SetActive(active);
        return gameObject;
    }

    static void Box(GameObject screen, params string[] texts)
    {
        GameObject box = Make("box", screen);
        foreach (string text in texts)
        {
            Make(text, box).AddComponent<Text>();
        }
    }
}
